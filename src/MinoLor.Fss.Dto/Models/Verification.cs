/*
 * Carries a message, a signature and a certificate string for checking, plus the expected Signer.
 * IgnoreCertificate is nullable, so unset stays distinct from false.
 */
namespace MinoLor.Fss.Dto.Models {
    public class VerificationSign {
        public string Message {
            get;
            set;
        }

        public string Signature {
            get;
            set;
        }

        public string Certificate {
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
