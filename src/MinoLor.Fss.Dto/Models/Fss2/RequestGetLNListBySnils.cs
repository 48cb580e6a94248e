namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Запрос на получение списка больничных начиная с определенного номера
    /// </summary>
    public class RequestGetLNListBySnils {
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

        /// <summary>
        /// Not defaulted, so it stays null unless set. Certificate numbers and URL come only from
        /// here.
        /// </summary>
        public CryptoSettings Settings {
            get;
            set;
        }
    }
}
