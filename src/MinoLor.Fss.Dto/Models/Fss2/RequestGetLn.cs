namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Identifies one ЭЛН by its number together with the patient's SNILS and the institution's
    /// OGRN. Settings starts as null.
    /// </summary>
    public class RequestGetLn {
        /// <summary>
        /// Номер ЭЛН
        /// </summary>
        public string Number {
            get;
            set;
        }

        /// <summary>
        /// Снилс пациента чей больничный получать
        /// </summary>
        public string Snils {
            get;
            set;
        }

        /// <summary>
        /// Огрн ЛПУ
        /// </summary>
        public string Ogrn {
            get;
            set;
        }

        public CryptoSettings Settings {
            get;
            set;
        }
    }
}
