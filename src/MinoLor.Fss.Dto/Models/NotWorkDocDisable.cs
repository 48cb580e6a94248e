namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocDisable : NotWorkDocBase {
        /// <summary>
        /// Also sets the inherited Number, Ogrn, CertNum, CertPass and Author to empty. LnXml,
        /// Software and SendSettings stay null.
        /// </summary>
        public NotWorkDocDisable() {
            Number = string.Empty;
            Snils = string.Empty;
            Ogrn = string.Empty;
            LpuOgrn = string.Empty;
            NotWorkDocDisableCode = string.Empty;
            Reason = string.Empty;
            CertNum = string.Empty;
            CertPass = string.Empty;
            Author = string.Empty;
        }
        /// <summary>
        /// Снилс пользователя, чьи документы аннулируются
        /// </summary>
        public string Snils { get; set; }
        /// <summary>
        /// Огрн лпу
        /// </summary>
        public string LpuOgrn { get; set; }
        /// <summary>
        /// Код причины аннулирования
        /// </summary>
        public string NotWorkDocDisableCode { get; set; }
        /// <summary>
        /// Причина аннулирования
        /// </summary>
        public string Reason { get; set; }
    }
}
