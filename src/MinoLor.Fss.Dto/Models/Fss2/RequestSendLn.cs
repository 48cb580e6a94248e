namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Runs the Ln constructor, so WrittenAgreementFlag starts as true here as well.
    /// </summary>
    public class RequestSendLn : Ln {
        /// <summary>
        /// Файл ЭЛН
        /// </summary>
        public string LnXml {
            get;
            set;
        }

        /// <summary>
        /// Версия XML. current
        /// </summary>
        public string Version {
            get;
            set;
        }

        public CryptoSettings Settings {
            get;
            set;
        }
    }
}
