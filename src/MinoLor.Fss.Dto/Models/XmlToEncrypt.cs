/*
 * XmlToEncrypt extends the decryption input with an encryption certificate number and X509 field.
 * Only the derived type sets XmlString to empty, so a new XmlToDecrypt starts with it null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class XmlToDecrypt {
        public string XmlString;

        public string DecryptCertNum;

        public string DecryptCertX509;
    }

    public class XmlToEncrypt : XmlToDecrypt {
        public XmlToEncrypt() {
            XmlString = string.Empty;
        }

        public string EncryptCertNum;

        public string EncryptCertX509;
    }
}
