/*
 * Pairs an XML string with the attributes used to sign it. The non-generic form fixes them to
 * SignAttributes, and the generic form takes any BaseSignAttributes subtype. XmlString starts
 * empty, but Attributes stays null until assigned.
 */
using MinoLor.Fss.Dto.InternalModels;

namespace MinoLor.Fss.Dto.Models {
    public class FormedXmlSign {
        public FormedXmlSign() {
            XmlString = string.Empty;
        }
        public string XmlString { get; set; }
        public SignAttributes Attributes { get; set; }
    }

    public class FormedXmlSign<SignAttrBaseType>
    where SignAttrBaseType : BaseSignAttributes {
        public FormedXmlSign() {
            XmlString = string.Empty;
        }

        public string XmlString {
            get;
            set;
        }


        public SignAttrBaseType Attributes {
            get;
            set;
        }
    }
}
