/*
 * Holds a STATUS and a MESS string, both null until assigned.
 */
namespace MinoLor.Fss.Dto.Models {
    public class DisableLnResponse {
        public string STATUS {
            get;
            set;
        }
        public string MESS {
            get;
            set;
        }
    }
}
