namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocNumRange : NotWorkDocBase {
        /// <summary>
        /// CntNumbers is a string, and nothing in this class checks the 1 to 5 limit.
        /// </summary>
        public NotWorkDocNumRange() {
            Ogrn = string.Empty;
            CntNumbers = string.Empty;
            CertNum = string.Empty;
            CertPass = string.Empty;
            Author = string.Empty;
        }
        /// <summary>
        /// Количество получаемых пачек номеров (можно сделать от 1 до 5)
        /// </summary>
        public string CntNumbers { get; set; }
    }
}
