namespace MinoLor.Fss.Dto.Models {
    // Сведения о периодах лечения из сведений о ЭЛН
    public class GetLnPeriodResponse {
        /// <summary>
        /// Only the chairman fields get an empty default, where empty means no chairman. The doctor
        /// fields stay null.
        /// </summary>
        public GetLnPeriodResponse() {
            TREAT_CHAIRMAN_ROLE = string.Empty;
            TREAT_CHAIRMAN = string.Empty;
        }
        /// <summary>
        /// With no value set, this stays DateTime.MinValue, not the 1900-01-01 unset marker used in
        /// GetLnResponse.
        /// </summary>
        public System.DateTime TREAT_DT1 {
            get;
            set;
        }
        // Дата окончания освобождения от работы в соответстви с данным периодом
        public System.DateTime TREAT_DT2 {
            get;
            set;
        }
        // Роль врача (для РФ: О - основной врач, С - взаимозаменяемый врач)
        public string TREAT_DOCTOR_ROLE {
            get;
            set;
        }
        // СНИЛС врача
        public string TREAT_DOCTOR {
            get;
            set;
        }
        // Роль председателя врачебной комиссии (для РФ: О - председатель врачебной комиссии, empty - отсутствует)
        public string TREAT_CHAIRMAN_ROLE {
            get;
            set;
        }
        // СНИЛС председателя врачебной комиссии
        public string TREAT_CHAIRMAN {
            get;
            set;
        }
    }
}
