/*
 * Mirrors the LnState, LnHash, RequestXml and ResponseXml members of Ln, holding the state and
 * hash strings and the raw XML exchanged.
 */
namespace MinoLor.Fss.Dto.Models.Fss2 {
    public class ResponseSendLn {
        public string LnState {
            get;
            set;
        }

        public string LnHash {
            get;
            set;
        }

        public string RequestXml {
            get;
            set;
        }

        public string ResponseXml {
            get;
            set;
        }
    }
}
