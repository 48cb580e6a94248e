/*
 * Groups the inputs for signing part of an LN document: the document XML and its code, which
 * certificate to use, the desktop switch, the organization OGRN, and descriptive author, contact
 * and software fields. There is no constructor, so every string starts null and IsDesktop starts
 * false. CryptoSettings, by contrast, defaults its strings to empty.
 */
namespace MinoLor.Fss.Dto.Models.Fss2 {
    public class SignSettings {
        public string LnXml {
            get;
            set;
        }
        public string LnCode {
            get;
            set;
        }
        public string CertNum {
            get;
            set;
        }
        public bool IsDesktop {
            get;
            set;
        }
        public string Ogrn {
            get;
            set;
        }
        /// <summary>
        /// ФИО автора/владельца ЭЛН.
        /// </summary>
        public string Author {
            get;
            set;
        }
        public string Email {
            get;
            set;
        }
        public string Phone {
            get;
            set;
        }
        public string Software {
            get;
            set;
        }
        public string Version {
            get;
            set;
        }
        public string VersionSoftware {
            get;
            set;
        }
    }
}
