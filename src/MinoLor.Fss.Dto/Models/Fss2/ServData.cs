using System;

namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Care of one family member. ServDt1 and ServDt2 are non-nullable and read as
    /// DateTime.MinValue if unset, while Birthday may be null.
    /// </summary>
    public class ServData {
        public string ServRelationCode {
            get;
            set;
        }

        /// <summary>
        /// Дата начала ухода за членом семьи
        /// </summary>
        public DateTime ServDt1 {
            get;
            set;
        }

        /// <summary>
        /// Дата окончания ухода за членом семьи
        /// </summary>
        public DateTime ServDt2 {
            get;
            set;
        }

        public string TreatmentType {
            get;
            set;
        }

        /// <summary>
        /// Фамилия члена семьи, за которым пациент ухаживает
        /// </summary>
        public string Surname {
            get;
            set;
        }

        /// <summary>
        /// Имя члена семьи, за которым пациент ухаживает
        /// </summary>
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Отчество члена семьи, за которым пациент ухаживает
        /// </summary>
        public string Patronymic {
            get;
            set;
        }

        public DateTime? Birthday {
            get;
            set;
        }

        /// <summary>
        /// Код пособия
        /// </summary>
        public string Reason1 {
            get;
            set;
        }

        public string Snils {
            get;
            set;
        }

        /// <summary>
        ///  Код диагноза лечимого члена семьи
        /// </summary>
        public string Diagnosis {
            get;
            set;
        }

        /// <summary>
        /// Uppercases only Diagnosis and the name parts; null strings stay null. ServRelationCode,
        /// TreatmentType, Reason1 and Snils keep their case.
        /// </summary>
        public void ToUpperCase() {
            Diagnosis = Diagnosis?.ToUpper();
            Name = Name?.ToUpper();
            Patronymic = Patronymic?.ToUpper();
            Surname = Surname?.ToUpper();
        }
    }
}
