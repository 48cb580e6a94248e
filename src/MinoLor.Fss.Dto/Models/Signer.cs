/*
 * Identifies a signer by SNILS, OGRN and INN strings. Both verification request models use it.
 */
namespace MinoLor.Fss.Dto.Models {
    public class Signer {
        public string Snils {
            get;
            set;
        }

        public string Ogrn {
            get;
            set;
        }

        public string Inn {
            get;
            set;
        }
    }
}
