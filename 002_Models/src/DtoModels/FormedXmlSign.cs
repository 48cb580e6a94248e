using MinoLor.Fss.Dto.InternalModels;

namespace MinoLor.Fss.Dto.Models {
    public class FormedXmlSign {
        public FormedXmlSign() {
            XmlString = string.Empty;
        }
        public string XmlString { get; set; }
        public SignAttributes Attributes { get; set; }
    }
}
