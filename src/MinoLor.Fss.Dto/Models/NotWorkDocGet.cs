/*
 * Extends NotWorkDocBase with a patient Snils and an LpuOgrn. The constructor sets these, plus the
 * inherited Number, Ogrn, CertNum, CertPass and Author, to empty strings, leaving Software, LnXml
 * and SendSettings null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocGet : NotWorkDocBase {
        public NotWorkDocGet() {
            Number = string.Empty;
            Snils = string.Empty;
            Ogrn = string.Empty;
            LpuOgrn = string.Empty;
            CertNum = string.Empty;
            CertPass = string.Empty;
            Author = string.Empty;
        }
        /// <summary>
        /// Снилс пациента, чьи данные нужно получить
        /// </summary>
        public string Snils { get; set; }
        public string LpuOgrn { get; set; }
    }
}
