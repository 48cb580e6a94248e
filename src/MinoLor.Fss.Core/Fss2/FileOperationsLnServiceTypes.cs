/*
 * Defines the XML-serializable payloads of the file-operations service. Each request carries an
 * ogrn plus the identifiers of its operation, and each response type extends WSResult, whose info
 * section lists per-row codes, hashes, states and errors. The client's message-contract classes
 * wrap these as their single unwrapped body member. RowsetRow is the outgoing row and ResponseRow
 * the returned one, and both hold ServFullData items. Element namespaces follow the XmlType
 * attributes except where a member overrides them. Optional value-type fields use either a paired
 * Specified flag or a nullable type marked IsNullable, and the two choices serialize differently.
 */
namespace MinoLor.Fss.Core.Fss2 {
    using System;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    [System.Xml.Serialization.XmlRootAttribute("prParseFilelnlpuRequest", Namespace="http://www.fss.ru/integration/types/eln/mo/v01", IsNullable=false)]
    public partial class PrParseFilelnlpuRequest {
        
        /// <summary>
        /// A null string is left out of the serialized XML rather than written as empty; this holds
        /// for every plain string field in these types.
        /// </summary>
        public string ogrn;
        
        /// <summary>
        /// Produces nested pXmlFile and rowset elements around the rows.
        /// </summary>
        public PrParseFilelnlpuRequestPXmlFile pXmlFile;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class PrParseFilelnlpuRequestPXmlFile {
        
        /// <summary>
        /// A null rowset omits the element, so the file then carries no rows at all.
        /// </summary>
        public Rowset rowset;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class Rowset {
        
        /// <summary>
        /// XmlElement on an array writes each item as a repeated row element directly inside
        /// rowset, with no extra wrapper. A null or empty array writes no rows.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("row")]
        public RowsetRow[] row;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class RowsetRow {
        
        public string snils;
        
        public string surname;
        
        public string name;
        
        public string patronymic;
        
        public string lnCode;
        
        public string prevLnCode;
        
        /// <summary>
        /// Plain bool fields without a Specified companion are always written, so an unset flag is
        /// sent as false.
        /// </summary>
        public bool primaryFlag;
        
        public bool duplicateFlag;
        
        public string previouslyIssuedCode;
        
        /// <summary>
        /// DataType date writes only the yyyy-MM-dd part and drops the time. With no Specified
        /// flag, an unset value is written as 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime lnDate;
        
        public string idMo;
        
        public string lpuName;
        
        public string lpuAddress;
        
        public string lpuOgrn;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime birthday;
        
        /// <summary>
        /// A plain int, so an unset value is sent as 0.
        /// </summary>
        public int gender;
        
        public string reason1;
        
        public string reason2;
        
        public string diagnos;
        
        /// <summary>
        /// Because of IsNullable=true, a null is written as an empty element with xsi:nil="true"
        /// rather than being omitted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> date1;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> date2;
        
        public string voucherNo;
        
        public string voucherOgrn;
        
        /// <summary>
        /// XmlArrayItem writes a servData wrapper holding one servFullData element per item. A null
        /// array omits the wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("servFullData", IsNullable=false)]
        public RowsetRowServFullData[] servData;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime hospitalDt1;
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. hospitalDt1 is written only while the
        /// flag is true, and the serializer sets it to true when it reads the element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hospitalDt1Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime hospitalDt2;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hospitalDt2Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> mseDt1;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> mseDt2;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> mseDt3;
        
        /// <summary>
        /// Uses the same nil behaviour as the nullable dates: null becomes xsi:nil rather than a
        /// missing element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> mseInvalidGroup;
        
        public string lnState;
        
        public string lnHash;
        
        /// <summary>
        /// Always written in this outgoing row, unlike ResponseRow, where the same field has a
        /// Specified flag.
        /// </summary>
        public bool writtenAgreementFlag;
        
        public bool intermittentMethodFlag;
        
        /// <summary>
        /// Follows the same pattern as hospitalDt1: intermittentMethodFlag is written only while
        /// this is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intermittentMethodFlagSpecified;
        
        /// <summary>
        /// Optional through mseInvalidLossSpecified. ResponseRow declares this field as a nil-able
        /// nullable int instead, so copying between the two row types needs an explicit mapping.
        /// </summary>
        public int mseInvalidLoss;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mseInvalidLossSpecified;
        
        /// <summary>
        /// Always written, false included.
        /// </summary>
        public bool unconditional;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class ServFullData {
        
        /// <summary>
        /// ServFullData is in the eln/v01 namespace, while both row classes are in eln/mo/v01. Its
        /// two derived classes add no members and are used only as the array item types of
        /// RowsetRow and ResponseRow.
        /// </summary>
        public string servRelationCode;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime servDt1;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime servDt2;
        
        public string treatmentType;
        
        public string surname;
        
        public string name;
        
        public string patronymic;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime birthday;
        
        /// <summary>
        /// birthday is written only while this is true. servDt1 and servDt2 have no such flag and
        /// are always written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool birthdaySpecified;
        
        public string reason1;
        
        public string snils;
        
        public string diagnosis;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class RowsetRowServFullData : ServFullData {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class ResponseRowServFullData : ServFullData {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class TreatPeriod {
        
        /// <summary>
        /// treatDt1 is always written; treatDt2 only while treatDt2Specified is true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime treatDt1;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime treatDt2;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool treatDt2Specified;
        
        public string treatDoctorRole;
        
        public string treatDoctor;
        
        public string idDoctor;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class TreatFullPeriodMo {
        
        /// <summary>
        /// The type is in the eln/mo/v01 namespace, but each of its elements is explicitly placed
        /// in eln/v01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
        public string treatChairman;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
        public string treatChairmanRole;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
        public TreatPeriod treatPeriod;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class HospitalBreachInfo {
        
        public string hospitalBreachCode;
        
        /// <summary>
        /// Written whenever hospitalBreach is non-null. A null hospitalBreach omits the whole
        /// element, date included.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime hospitalBreachDt;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/v01")]
    public partial class LnResultInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime returnDateLpu;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnDateLpuSpecified;
        
        public string mseResult;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime otherStateDt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool otherStateDtSpecified;
        
        public string nextLnCode;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class ResponseRow {
        
        public string snils;
        
        public string surname;
        
        public string name;
        
        public string patronymic;
        
        public string lnCode;
        
        public string prevLnCode;
        
        public bool primaryFlag;
        
        public bool duplicateFlag;
        
        public string previouslyIssuedCode;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime lnDate;
        
        public string idMo;
        
        public string lpuName;
        
        public string lpuAddress;
        
        public string lpuOgrn;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime birthday;
        
        public int gender;
        
        public string reason1;
        
        public string reason2;
        
        public string diagnos;
        
        /// <summary>
        /// Unlike in RowsetRow, optional dates here are plain DateTime fields with Specified flags.
        /// After reading, an absent element leaves 0001-01-01 and date1Specified false, so check
        /// the flag before using the value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date1;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool date1Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date2;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool date2Specified;
        
        public string voucherNo;
        
        public string voucherOgrn;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("servFullData", IsNullable=false)]
        public ResponseRowServFullData[] servData;
        
        public bool pregn12wFlag;
        
        /// <summary>
        /// pregn12wFlag exists only in ResponseRow, and its value counts only while this flag is
        /// true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pregn12wFlagSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime hospitalDt1;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hospitalDt1Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime hospitalDt2;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hospitalDt2Specified;
        
        /// <summary>
        /// Null when the reply has no such element.
        /// </summary>
        public HospitalBreachInfo hospitalBreach;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime mseDt1;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mseDt1Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime mseDt2;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mseDt2Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime mseDt3;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mseDt3Specified;
        
        /// <summary>
        /// Read mseInvalidGroup only while mseInvalidGroupSpecified is true; otherwise it holds 0.
        /// </summary>
        public int mseInvalidGroup;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mseInvalidGroupSpecified;
        
        /// <summary>
        /// Written as a treatPeriods wrapper with one treatFullPeriod element per item.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("treatFullPeriod", IsNullable=false)]
        public TreatFullPeriodMo[] treatPeriods;
        
        public LnResultInfo lnResult;
        
        public string lnState;
        
        public string lnHash;
        
        public bool writtenAgreementFlag;
        
        /// <summary>
        /// writtenAgreementFlag is optional in replies but always sent in requests.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool writtenAgreementFlagSpecified;
        
        public bool intermittentMethodFlag;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intermittentMethodFlagSpecified;
        
        /// <summary>
        /// Nullable here, so an xsi:nil element and a missing element both read back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> mseInvalidLoss;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class GetLNDataRequest {
        
        public string ogrn;
        
        public string lnCode;
        
        public string snils;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class GetNewLNNumRangeRequest {
        
        public string ogrn;
        
        /// <summary>
        /// Always serialized, so 0 is sent if the field is left unset.
        /// </summary>
        public int cntLnNumbers;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class DisableLnRequest {
        
        public string ogrn;
        
        public string lnCode;
        
        public string snils;
        
        public string reasonCode;
        
        public string reason;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class GetLNListBySnilsRequest {
        
        public string ogrn;
        
        public string snils;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class InfoInfoRowError {
        
        public string errCode;
        
        public string errMess;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class InfoInfoRow {
        
        public string lnCode;
        
        public string lnHash;
        
        public string lnState;
        
        /// <summary>
        /// Written as an errors wrapper with one error element per item. The array is null when the
        /// wrapper is absent.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("error", IsNullable=false)]
        public InfoInfoRowError[] errors;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class Info {
        
        /// <summary>
        /// Written as an infoRowset wrapper with one infoRow element per item.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("infoRow", IsNullable=false)]
        public InfoInfoRow[] infoRowset;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class WSResult {
        
        public string requestId;
        
        /// <summary>
        /// An int, so it always has a value after reading, 0 if the element was missing.
        /// </summary>
        public int status;
        
        public string mess;
        
        /// <summary>
        /// Null when the reply carries no info element.
        /// </summary>
        public Info info;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserPrParseFilelnlpuOut : WSResult {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserDisableLnOut : WSResult {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetNewLNNumRangeOut : WSResult {
        
        /// <summary>
        /// The returned numbers arrive as lnCode items inside a data wrapper, and XmlArrayItem sets
        /// that item name.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("lnCode", IsNullable=false)]
        public string[] data;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetLNDataOut : WSResult {
        
        /// <summary>
        /// Nested as data, then outRowset, then a single responseRow; any of the three may be null
        /// after reading.
        /// </summary>
        public FileOperationsLnUserGetLNDataOutData data;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetLNDataOutData {
        
        public FileOperationsLnUserGetLNDataOutDataOutRowset outRowset;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetLNDataOutDataOutRowset {
        
        /// <summary>
        /// Holds one ResponseRow, whose optional fields follow the Specified pattern described on
        /// date1.
        /// </summary>
        public ResponseRow responseRow;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetLNListBySnilsOut : WSResult {
        
        /// <summary>
        /// The field name is capitalized, but XmlElement keeps the element name data. Removing the
        /// attribute would change the element name to Data and stop it matching.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("data")]
        public FileOperationsLnUserGetLNListBySnilsOutData Data;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class FileOperationsLnUserGetLNListBySnilsOutData {
        
        /// <summary>
        /// Written as an outRowsetLNListbySnils wrapper with one rowLNbySnils element per item.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("rowLNbySnils", IsNullable=false)]
        public RowLNbySnils[] outRowsetLNListbySnils;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/eln/mo/v01")]
    public partial class RowLNbySnils {
        
        public string lnCode;
        
        /// <summary>
        /// Date only, with no Specified flag, so a missing element reads back as 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime lnDate;
        
        public string lnState;
        
        public string lpuOgrn;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/fault/v01")]
    public partial class CommonFault {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.fss.ru/integration/types/fault/v01")]
    public partial class InternalFault : CommonFault {
    }
}
