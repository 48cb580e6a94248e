/*
 * Names one block of an LN document through BlockName, together with the LN code and XML it
 * belongs to. All three strings start empty rather than null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class UnsignPart {
        public UnsignPart() {
            BlockName = string.Empty;
            LnCode = string.Empty;
            LnXml = string.Empty;
        }

        public string BlockName {
            get;
            set;
        }

        public string LnCode {
            get;
            set;
        }

        public string LnXml {
            get;
            set;
        }
    }
}
