namespace MinoLor.Fss.Dto.Models {
    /// <summary>
    /// No constructor: DateOther starts as DateTime.MinValue, not the 2222-01-01 marker used by
    /// GetLnResponse.
    /// </summary>
    public class NotWorkDocResult : NotWorkDocBase {
        public string NotWorkDocCloseReason { get; set; }
        /// <summary>
        /// Дата перевода на инвалидность
        /// </summary>
        public System.DateTime DateOther { get; set; }
        public System.DateTime DateClose { get; set; }
        /// <summary>
        /// Следующий ЭЛН
        /// </summary>
        public string NumberNext { get; set; }
    }
}
