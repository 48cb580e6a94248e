/*
 * Extends NotWorkDocBase with a patient's personal details, the issuing organisation, reasons,
 * care, hospital and MSE data, treatment periods and a break record. The constructor sets most
 * strings to empty and most dates to 1900-01-01. Some properties are left at their defaults, so
 * code reading them must expect null strings or DateTime.MinValue.
 */
namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDoc : NotWorkDocBase {
        /// <summary>
        /// Only the listed members are initialised, including the inherited Ogrn, LnXml, CertNum
        /// and CertPass. Number, Author, Software, SendSettings, Snils, Family, Name,
        /// PlaceEmployment, the Lpu fields, SickListReason, NotWorkDocState, TREAT_PERIODS and
        /// BreakMode stay null. DateOpen and BirthDate stay DateTime.MinValue.
        /// </summary>
        public NotWorkDoc() {
            Ot = string.Empty;
            LnXml = string.Empty;
            CertNum = string.Empty;
            Ogrn = string.Empty;
            Sender = string.Empty;
            CertPass = string.Empty;
            NumberFirst = string.Empty;
            NotWorkDocAddReasonCode = string.Empty;
            SickListReasonChCode = string.Empty;
            MKB = string.Empty;
            NumberMainWork = string.Empty;
            Date1 = new System.DateTime(1900, 1, 1);
            Date2 = new System.DateTime(1900, 1, 1);
            TravelNum = string.Empty;
            OgrnSanHosp = string.Empty;
            servage1 = string.Empty;
            servmm1 = string.Empty;
            CarePersonFIO = string.Empty;
            NotWorkDocCareCode = string.Empty;
            servage2 = string.Empty;
            servmm2 = string.Empty;
            CarePersonFIO2 = string.Empty;
            NotWorkDocCareCode2 = string.Empty;
            DateBeginSTT = new System.DateTime(1900, 1, 1);
            DateEndSTT = new System.DateTime(1900, 1, 1);
            DateDirectMSE = new System.DateTime(1900, 1, 1);
            DateRegMSE = new System.DateTime(1900, 1, 1);
            DateCertMSE = new System.DateTime(1900, 1, 1);
            GroupInv = string.Empty;
            LnHash = string.Empty;
        }
        /// <summary>
        /// Snils, Family and Name start as null, unlike Ot, which the constructor sets to an empty
        /// string.
        /// </summary>
        public string Snils { get; set; }
        public string Family { get; set; }
        public string Name { get; set; }
        public string Ot { get; set; }
        public bool IsWorkUchet { get; set; }
        /// <summary>
        /// Starts as null because the constructor does not set it.
        /// </summary>
        public string PlaceEmployment { get; set; }
        /// <summary>1 - работодатель выдал ЭЛН, 0 - нет</summary>
        public int IsWorkMain { get; set; }
        // Признак того, что ставится первый лист нетрудоспособности
        public bool IsFirst { get; set; }
        // Признак того, что ставится листок преемственности
        public bool IsDuplicate { get; set; }
        /// <summary>
        /// Дата выдачи ЭЛН
        /// </summary>
        public System.DateTime DateOpen { get; set; }
        /// <summary>
        /// LpuName, LpuAddress and LpuOgrn start as null. LpuOgrn is separate from the inherited
        /// Ogrn, which starts empty.
        /// </summary>
        public string LpuName { get; set; }
        public string LpuAddress { get; set; }
        public string LpuOgrn { get; set; }
        /// <summary>
        /// Not set by the constructor, so it reads as DateTime.MinValue rather than 1900-01-01
        /// until assigned.
        /// </summary>
        public System.DateTime BirthDate { get; set; }
        /// <summary>
        /// false - man, true - woman
        /// </summary>
        public bool SexPerson { get; set; }
        /// <summary>
        /// SickListReason and NotWorkDocState start as null, while the reason-code strings below
        /// start empty.
        /// </summary>
        public string SickListReason { get; set; }
        public string NotWorkDocState { get; set; }
        public string Sender { get; set; }
        public string NumberFirst { get; set; }
        public string NotWorkDocAddReasonCode { get; set; }
        public string SickListReasonChCode { get; set; }
        public string MKB { get; set; }
        public string NumberMainWork { get; set; }
        /// <summary>
        /// Date1 and Date2 start at 1900-01-01.
        /// </summary>
        public System.DateTime Date1 { get; set; }
        public System.DateTime Date2 { get; set; }
        public string TravelNum { get; set; }
        public string OgrnSanHosp { get; set; }
        public string servage1 { get; set; }
        public string servmm1 { get; set; }
        public string CarePersonFIO { get; set; }
        public string NotWorkDocCareCode { get; set; }
        public string servage2 { get; set; }
        public string servmm2 { get; set; }
        public string CarePersonFIO2 { get; set; }
        public string NotWorkDocCareCode2 { get; set; }
        /// <summary>
        /// Флаг того, что женщина встала на учет в ранние сроки берем из IsReg
        /// </summary>
        public bool IsRegOnEarlyChildbearing { get; set; }
        /// <summary>
        /// All five dates from here to DateCertMSE start at 1900-01-01. GroupInv is a string, not
        /// an int.
        /// </summary>
        public System.DateTime DateBeginSTT { get; set; }
        public System.DateTime DateEndSTT { get; set; }
        public System.DateTime DateDirectMSE { get; set; }
        public System.DateTime DateRegMSE { get; set; }
        public System.DateTime DateCertMSE { get; set; }
        public string GroupInv { get; set; }
        public string LnHash { get; set; }
        /// <summary>
        /// Stays null until assigned, because no empty array is created.
        /// </summary>
        public GetLnPeriodResponse[] TREAT_PERIODS { get; set; }
        /// <summary>
        /// Stays null until assigned. It carries the same two fields as NotWorkDocBreakMode, but
        /// without the base-class request data.
        /// </summary>
        public SimpleNotWorkDocBM BreakMode { get; set; }
    }
}
