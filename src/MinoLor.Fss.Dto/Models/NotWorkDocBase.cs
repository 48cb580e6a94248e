using MinoLor.Fss.Dto.InternalModels;

namespace MinoLor.Fss.Dto.Models {
    /// <summary>
    /// No constructor: every string and SendSettings stay null, and IsDesktop stays false, unless a
    /// derived class sets them.
    /// </summary>
    public class NotWorkDocBase {
        public string Number { get; set; }
        public string Ogrn { get; set; }
        public string LnXml { get; set; }
        /// <summary>
        /// Номер сертификата для код-сервиса
        /// </summary>
        public string CertNum { get; set; }
        /// <summary>
        /// Пароль от сертификата
        /// </summary>
        public string CertPass { get; set; }
        /// <summary>
        /// Ответственный за отправку
        /// </summary>
        public string Author { get; set; }
        /// <summary>
        /// Используемое ПО
        /// </summary>
        public string Software { get; set; }
        public FssSettings SendSettings { get; set; }
        public bool IsDesktop { get; set; }
    }
}
