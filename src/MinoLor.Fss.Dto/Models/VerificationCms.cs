/*
 * Same shape as VerificationSign but without a separate Certificate string. The nullable
 * IgnoreCertificate lets unset differ from false.
 */
namespace MinoLor.Fss.Dto.Models {
    public class VerificationCms {
        public string Message {
            get;
            set;
        }

        public string Signature {
            get;
            set;
        }

        public bool? IgnoreCertificate {
            get;
            set;
        }

        public Signer Signer {
            get;
            set;
        }
    }
}
