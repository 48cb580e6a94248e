namespace MinoLor.Fss.Dto.Models.Fss2 {
    public class RequestGetNewLnNumRange {
        /// <summary>
        /// Кол-во номеров для получения
        /// </summary>
        public int CntNumbers {
            // Defaults to 0. Zero and negative counts are not rejected here.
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
