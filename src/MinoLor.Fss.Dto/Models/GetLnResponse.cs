namespace MinoLor.Fss.Dto.Models
{
    /// <summary>
    /// Members left out of the constructor keep the language defaults: LPU_EMPLOYER and
    /// TREAT_PERIODS are null, LN_DATE and BIRTHDAY are DateTime.MinValue, and GENDER is false.
    /// </summary>
    public class GetLnResponse
    {
        /// <summary>
        /// Every other string starts empty and every optional date gets a marker value, so a fresh
        /// instance has no null strings apart from LPU_EMPLOYER.
        /// </summary>
        public GetLnResponse()
        {
            SNILS = string.Empty;
            SURNAME = string.Empty;
            NAME = string.Empty;
            PATRONIMIC = string.Empty;
            BOZ_FLAG = false;
            // Defaults to 0, the value for a document issued by the medical organisation rather
            // than the employer.
            LPU_EMPL_FLAG = 0;
            LN_CODE = string.Empty;
            PREV_LN_CODE = string.Empty;
            // A new record counts as primary by default, while DUPLICATE_FLAG starts false.
            PRIMARY_FLAG = true;
            DUPLICATE_FLAG = false;
            LPU_NAME = string.Empty;
            LPU_ADDRESS = string.Empty;
            LPU_OGRN = string.Empty;
            REASON1 = string.Empty;
            REASON2 = string.Empty;
            REASON3 = string.Empty;
            DIAGNOS = string.Empty;
            PARENT_CODE = string.Empty;
            // 1900-01-01 is the unset marker for these dates. A check for a missing date has to
            // compare with it, not with null or DateTime.MinValue.
            DATE1 = new System.DateTime(1900, 1, 1);
            DATE2 = new System.DateTime(1900, 1, 1);
            VOUCHER_NO = string.Empty;
            VOUCHER_OGRN = string.Empty;
            SERV1_AGE = string.Empty;
            SERV1_MM = string.Empty;
            SERV1_RELATION_CODE = string.Empty;
            SERV1_FIO = string.Empty;
            SERV2_AGE = string.Empty;
            SERV2_MM = string.Empty;
            SERV2_RELATION_CODE = string.Empty;
            SERV2_FIO = string.Empty;
            PREGN12W_FLAG = false;
            HOSPITAL_DT1 = new System.DateTime(1900, 1, 1);
            HOSPITAL_DT2 = new System.DateTime(1900, 1, 1);
            HOSPITAL_BREACH_CODE = string.Empty;
            HOSPITAL_BREACH_DT = new System.DateTime(1900, 1, 1);
            MSE_DT1 = new System.DateTime(1900, 1, 1);
            MSE_DT2 = new System.DateTime(1900, 1, 1);
            MSE_DT3 = new System.DateTime(1900, 1, 1);
            // The default group is 0. It is an int here, while NotWorkDoc.GroupInv carries the
            // group as a string, so values need converting between the two.
            MSE_INVALID_GROUP = 0;
            MSE_RESULT = string.Empty;
            // These two dates use 2222-01-01 as their unset marker instead of 1900-01-01, so one
            // marker check does not fit every date in this class.
            OTHER_STATE_DT = new System.DateTime(2222, 1, 1);
            RETURN_DATE_LPU = new System.DateTime(2222, 1, 1);
            NEXT_LN_CODE = string.Empty;
            LN_STATE = string.Empty;
            LN_HASH = string.Empty;
        }
        public string SNILS { get; set; }
        public string SURNAME { get; set; }
        public string NAME { get; set; }
        public string PATRONIMIC { get; set; }
        public bool BOZ_FLAG { get; set; }
        // Работодатель
        public string LPU_EMPLOYER { get; set; }
        // 0 - ЛПУ выдал ЭЛН, 1 - работодатель выдал ЭЛН (нужно при выдаче ЭЛН работодателю)
        public int LPU_EMPL_FLAG { get; set; }
        // Номер ЭЛН
        public string LN_CODE { get; set; }
        // Номер предыдущего ЭЛН
        public string PREV_LN_CODE { get; set; }
        // Первичный/Дубликат
        public bool PRIMARY_FLAG { get; set; }
        // Продолжение/Дубликат
        public bool DUPLICATE_FLAG { get; set; }
        // Дата выдачи ЭЛН
        public System.DateTime LN_DATE { get; set; }
        // Название ЛПУ, выдавшего ЭЛН
        public string LPU_NAME { get; set; }
        // Адрес ЛПУ, выдавшего ЭЛН
        public string LPU_ADDRESS { get; set; }
        // ОГРН ЛПУ, выдавшего ЭЛН
        public string LPU_OGRN { get; set; }
        // Дата рождения
        public System.DateTime BIRTHDAY { get; set; }
        // Пол
        public bool GENDER { get; set; }
        // Первая причина нетрудоспособности
        public string REASON1 { get; set; }
        // Вторая причина нетрудоспособности
        public string REASON2 { get; set; }
        // Третья причина нетрудоспособности
        public string REASON3 { get; set; }
        // Диагноз
        public string DIAGNOS { get; set; }
        // Код дома/санатория
        public string PARENT_CODE { get; set; }
        // Дата с
        public System.DateTime DATE1 { get; set; }
        // Дата по
        public System.DateTime DATE2 { get; set; }
        // № путевки
        public string VOUCHER_NO { get; set; }
        // Код дома/санатория
        public string VOUCHER_OGRN { get; set; }
        // Возраст ребенка 1
        public string SERV1_AGE { get; set; }
        // Число месяцев ухода за ребенком 1
        public string SERV1_MM { get; set; }
        // Код родства 1
        public string SERV1_RELATION_CODE { get; set; }
        // ФИО ухаживающего 1
        public string SERV1_FIO { get; set; }
        // Возраст ребенка 2
        public string SERV2_AGE { get; set; }
        // Число месяцев ухода за ребенком 2
        public string SERV2_MM { get; set; }
        // Код родства 2
        public string SERV2_RELATION_CODE { get; set; }
        // ФИО ухаживающего 2
        public string SERV2_FIO { get; set; }
        // Указывается «да», если пациентка состоит на учете в медицинских учрежений в ранние сроки
        // беременности (до 12 недель)
        public bool PREGN12W_FLAG { get; set; }
        // Госпитализация с
        public System.DateTime HOSPITAL_DT1 { get; set; }
        // Госпитализация по
        public System.DateTime HOSPITAL_DT2 { get; set; }
        // Код по классификатору госпитализаций
        public string HOSPITAL_BREACH_CODE { get; set; }
        // Дата нарушения пребывания в стационаре
        public System.DateTime HOSPITAL_BREACH_DT { get; set; }
        // Дата направления на МСЭ
        public System.DateTime MSE_DT1 { get; set; }
        // Дата регистрации документов в бюро МСЭ
        public System.DateTime MSE_DT2 { get; set; }
        // Дата освидетельствования в бюро МСЭ
        public System.DateTime MSE_DT3 { get; set; }
        // Группа инвалидности
        public int MSE_INVALID_GROUP { get; set; }
        // Результаты освидетельствования в бюро МСЭ
        public string MSE_RESULT { get; set; }
        // Дата перехода на прочую работу (как правило, при переводе на инвалидность в ЭЛН передается дата перехода - дата (если нет даты, то 2222-01-01)
        public System.DateTime OTHER_STATE_DT { get; set; }
        // Дата возврата в л.у.
        public System.DateTime RETURN_DATE_LPU { get; set; }
        // Следующий ЭЛН
        public string NEXT_LN_CODE { get; set; }
        // Статус ЭЛН
        public string LN_STATE { get; set; }
        public string LN_HASH { get; set; }
        // Сведения о периодах лечения из ЭЛН
        public GetLnPeriodResponse[] TREAT_PERIODS { get; set; }
    }
}
