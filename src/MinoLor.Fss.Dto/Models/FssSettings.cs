/*
 * Connection settings close to CryptoSettings, but with UseEncrypt kept as a string instead of a
 * flag and no desktop switch. The constructor sets every string empty and UseValidation false.
 */
namespace MinoLor.Fss.Dto.Models {
    public class FssSettings {
        public FssSettings() {
            CertNum = string.Empty;
            CertEncryptNum = string.Empty;
            UseEncrypt = string.Empty;
            Url = string.Empty;
            UseValidation = false;
        }

        public string CertNum {
            get;
            set;
        }

        public string CertEncryptNum {
            get;
            set;
        }

        public string UseEncrypt {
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
    }
}
