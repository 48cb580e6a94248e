/*
 * Carries per-request crypto configuration: signing and encryption certificate numbers, a service
 * URL, and validation and desktop switches. The constructor starts every string empty and both
 * flags false, so a fresh instance never holds null strings.
 */
namespace MinoLor.Fss.Dto.Models.Fss2 {
    public class CryptoSettings {
        public CryptoSettings() {
            CertNum = string.Empty;
            CertEncryptNum = string.Empty;
            Url = string.Empty;
            UseValidation = false;
            IsDesktop = false;
        }

        public string CertNum {
            get;
            set;
        }

        public string CertEncryptNum {
            get;
            set;
        }

        public string Url {
            get;
            set;
        }

        public bool UseValidation {
            get;
            set;
        }

        public bool IsDesktop {
            get;
            set;
        }
    }
}
