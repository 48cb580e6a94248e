namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Input for annulling one ЭЛН. The ЭЛН is identified by its number, the patient's SNILS and
    /// the OGRN of the closing institution, with a code from the annulment reference list. No
    /// member has a default.
    /// </summary>
    public class RequestDisableLn {
        /// <summary>
        /// номер ЭЛН
        /// </summary>
        public string Number {
            get;
            set;
        }

        /// <summary>
        /// Снилс пациента ЭЛН
        /// </summary>
        public string Snils {
            get;
            set;
        }

        /// <summary>
        /// Огрн ЛПУ, которое закрывает ЭЛН
        /// </summary>
        public string Ogrn {
            get;
            set;
        }

        /// <summary>
        /// Код причины аннулирования из справочника "Причины аннулирования медицинского документа"
        /// <see cref="https://portal.fss.ru/fss/mainpage/multitabs.do?longOperation=STARENDOPER&shownavigation=%2Fnsi%2FshowEdituNavigationNsi.do&historyId=&bean.secVersion=N&menuTree.selectedSection=230&bean.secVersionId=0&expandRef=230.0.&ulAdd-u&globalBarCollapsedValue=false&nextExpand=false&soft_back_flag=Y"/>
        /// </summary>
        public string NotWorkDocDisableCode {
            get;
            set;
        }

        /// <summary>
        /// Причина закрытия ЭЛН
        /// </summary>
        public string Reason {
            get;
            set;
        }

        /// <summary>
        /// Stays null unless assigned. The certificate numbers and URL for this request come only
        /// from here.
        /// </summary>
        public CryptoSettings Settings {
            get;
            set;
        }
    }
}
