using System;

namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// HospitalBreachDt is non-nullable, so an unset date reads as DateTime.MinValue rather than
    /// being absent.
    /// </summary>
    public class HospitalBreach {
        /// <summary>
        /// Код из справочника "Режим в стационаре / санатории – дополнительные сведения"
        /// <see cref="https://portal.fss.ru/fss/mainpage/multitabs.do?longOperation=STARENDOPER&shownavigation=%2Fnsi%2FshowEdituNavigationNsi.do&historyId=&bean.secVersion=N&menuTree.selectedSection=230&bean.secVersionId=0&expandRef=230.0.&ulAdd-u&globalBarCollapsedValue=false&nextExpand=false&soft_back_flag=Y"/>
        /// </summary>
        public string HospitalBreachCode {
            get;
            set;
        }

        /// <summary>
        /// Дата режима
        /// </summary>
        public DateTime HospitalBreachDt {
            get;
            set;
        }
    }

    public class Ln {
        public bool UnconditionalFlag;
        /// <summary>
        /// WrittenAgreementFlag starts as true, not null, and must be set explicitly to false or
        /// null to carry anything else. Every other nullable member starts as null.
        /// </summary>
        public Ln() {
            UnconditionalFlag = false;
            WrittenAgreementFlag = true;
        }

        /// <summary>
        /// Снилс
        /// </summary>
        public string Snils {
            get;
            set;
        }

        /// <summary>
        /// Фамилия пациента чей листок открывается
        /// </summary>
        public string Surname {
            get;
            set;
        }

        /// <summary>
        /// Имя пациента чей листок открывается
        /// </summary>
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Отчество пациента чей листок открывается
        /// </summary>
        public string Patronymic {
            get;
            set;
        }

        /// <summary>
        /// Номер ЭЛН
        /// </summary>
        public string LnCode {
            get;
            set;
        }

        /// <summary>
        /// Код ЭЛН, продолжением которого является текущий ЭЛН. Формируется только для третьего и
        /// последующих ЭЛН, связанных с защитой прав инвалидов
        /// </summary>
        public string PrevLnCode {
            get;
            set;
        }

        /// <summary>
        /// Признак первичного обращения по данному заболеванию / карта дополнительного вызова
        /// </summary>
        public bool PrimaryFlag {
            get;
            set;
        }

        /// <summary>
        /// Признак дубликата ЭЛН
        /// </summary>
        public bool DuplicateFlag {
            get;
            set;
        }

        /// <summary>
        /// Код предшествовавшего ЭЛН – для дубликата и продолжения
        /// </summary>
        public string PreviouslyIssuedCode {
            get;
            set;
        }

        /// <summary>
        /// Дата выдачи ЭЛН
        /// </summary>
        public DateTime LnDate {
            get;
            set;
        }

        /// <summary>
        /// Уникальный идентификатор МО по справочнику "Медицинские учреждения" ФРМО
        /// </summary>
        public string IdMo {
            get;
            set;
        }

        /// <summary>
        /// Полное наименование медицинского учреждения, указанное в лицензии на медицинскую
        /// деятельность
        /// </summary>
        public string LpuName {
            get;
            set;
        }

        /// <summary>
        /// Юридический адрес медицинского учреждения
        /// </summary>
        public string LpuAddress {
            get;
            set;
        }

        /// <summary>
        /// ОГРН медицинского учреждения
        /// </summary>
        public string LpuOgrn {
            get;
            set;
        }

        /// <summary>
        /// Дата рождения пациента
        /// </summary>
        public DateTime Birthday {
            get;
            set;
        }

        /// <summary>
        /// Пол застрахованного 0 – женский / 1 – мужской
        /// </summary>
        public int Gender {
            // A plain int rather than an enum. The summary gives 0 and 1, and other values are not
            // rejected here.
            get;
            set;
        }

        /// <summary>
        /// Причина нетрудоспособности (основная) Передается код основания нетрудоспособности в
        /// соответствии со справочником "Основания для выдачи пособий"
        /// </summary>
        public string Reason1 {
            get;
            set;
        }

        /// <summary>
        /// Причина нетрудоспособности/класс условий труда Передается код основания нетрудоспособности в
        /// соответствии со справочником "Основания для выдачи пособий" или код класса и подкласса условий труда
        /// в соответствии со справочником "Классы и подклассы условий труда"
        /// </summary>
        public string Reason2 {
            get;
            set;
        }

        /// <summary>
        /// Код диагноза по международной классификации болезней
        /// </summary>
        public string Diagnos {
            get;
            set;
        }

        /// <summary>
        /// Дата выдачи ЭЛН для лиц из ФМБА России
        /// </summary>
        public DateTime? Date1 {
            get;
            set;
        }

        /// <summary>
        /// Дата открытия ЭЛН для лиц из ФМБА
        /// </summary>
        public DateTime? Date2 {
            get;
            set;
        }

        /// <summary>
        /// № путевки
        /// </summary>
        public string VoucherNo {
            get;
            set;
        }

        /// <summary>
        /// ОГРН учреждения, выдавшего путевку
        /// </summary>
        public string VoucherOgrn {
            get;
            set;
        }

        /// <summary>
        /// May be null or empty. ToUpperCase rejects only null elements inside it.
        /// </summary>
        public ServData[] ServData {
            get;
            set;
        }

        /// <summary>
        /// Признак наличия заключения врачебной комиссии о сроке беременности 12 недель и более
        /// </summary>
        public bool? Pregn12WFlag {
            get;
            set;
        }

        /// <summary>
        /// Дата начала пребывания в стационаре
        /// </summary>
        public DateTime? HospitalDt1 {
            get;
            set;
        }

        /// <summary>
        /// Дата окончания прибывания в стационаре
        /// </summary>
        public DateTime? HospitalDt2 {
            get;
            set;
        }

        public HospitalBreach HospitalBreach {
            get;
            set;
        }

        /// <summary>
        /// Дата направления на МСЭ
        /// </summary>
        public DateTime? MseDt1 {
            get;
            set;
        }

        /// <summary>
        /// Дата медико-социальной экспертизы
        /// </summary>
        public DateTime? MseDt2 {
            get;
            set;
        }

        /// <summary>
        /// Дата установления инвалидности
        /// </summary>
        public DateTime? MseDt3 {
            get;
            set;
        }

        /// <summary>
        /// Группа инвалидности
        /// </summary>
        public int? MseInvalidGroup {
            get;
            set;
        }

        /// <summary>
        /// May be null or empty. A null element makes ToUpperCase throw.
        /// </summary>
        public Period[] TreatPeriods {
            get;
            set;
        }

        public LnResult LnResult {
            get;
            set;
        }

        public string LnState {
            get;
            set;
        }

        public string LnHash {
            get;
            set;
        }

        /// <summary>
        /// Признак наличия письменного согласия работника на оформление листка в форме электронного
        /// документа
        /// </summary>
        public bool? WrittenAgreementFlag {
            get;
            set;
        }

        /// <summary>
        /// Прерывистый метод оплаты
        /// </summary>
        public bool? IntermittentMethodFlag {
            get;
            set;
        }

        public string RequestXml {
            get;
            set;
        }

        public string ResponseXml {
            get;
            set;
        }

        /// <summary>
        /// основание для утери инвалидности
        /// </summary>
        public int? MseInvalidLoss {
            get;
            set;
        }

        /// <summary>
        /// Uppercases free text in place using the current culture's rules; null strings stay null.
        /// Snils, LnCode, PrevLnCode, PreviouslyIssuedCode, Reason1, Reason2, LnState, LnHash and
        /// the XML members keep their case. Fields are changed in order, so a throw partway through
        /// leaves earlier fields uppercased and later ones untouched. For example, a null ServData
        /// element leaves Surname, the periods and the voucher fields as they were.
        /// </summary>
        public void ToUpperCase() {
            Diagnos = Diagnos?.ToUpper();
            IdMo = IdMo?.ToUpper();
            LpuAddress = LpuAddress?.ToUpper();
            LpuName = LpuName?.ToUpper();
            LpuOgrn = LpuOgrn?.ToUpper();
            Name = Name?.ToUpper();
            Patronymic = Patronymic?.ToUpper();
            int i = 0;
            if(ServData != null && ServData.Length > 0) {
                foreach (var servData in ServData) {
                    // A null element aborts the whole call, and elements before it have already
                    // been uppercased.
                    if(servData == null) {
                        throw new Exception("Данные об уходе за членом семьи не могут быть null");
                    }
                    servData.ToUpperCase();
                    ServData[i] = servData;
                    ++i;
                }
            }
            Surname = Surname?.ToUpper();
            int j = 0;
            if (TreatPeriods != null && TreatPeriods.Length > 0) {
                foreach (var period in TreatPeriods) {
                    if (period == null) {
                        // j + 1 makes the position 1-based, so a null at index 0 is reported as
                        // period 1.
                        throw new Exception($"Данные о периоде {j + 1} не могут быть null");
                    }
                    period.ToUpperCase();
                    TreatPeriods[j] = period;
                    ++j;
                }
            }
            VoucherOgrn = VoucherOgrn?.ToUpper();
            VoucherNo = VoucherNo?.ToUpper();
        }
    }

    /// <summary>
    /// Every member is optional and starts as null.
    /// </summary>
    public class LnResult {
        /// <summary>
        /// Выновлен трудоспособен
        /// </summary>
        public DateTime? ReturnDateLpu {
            get;
            set;
        }

        /// <summary>
        /// Результат МСЭ
        /// <see cref="https://portal.fss.ru/fss/mainpage/multitabs.do?longOperation=STARENDOPER&shownavigation=%2Fnsi%2FshowEdituNavigationNsi.do&historyId=&bean.secVersion=N&menuTree.selectedSection=230&bean.secVersionId=0&expandRef=230.0.&ulAdd-u&globalBarCollapsedValue=false&nextExpand=false&soft_back_flag=Y"/>
        /// </summary>
        public string MseResult {
            get;
            set;
        }

        /// <summary>
        /// Дата закрытия ЭЛН по прочим основаниям
        /// </summary>
        public DateTime? OtherStateDt {
            get;
            set;
        }

        /// <summary>
        /// Номер ЭЛН, продолжением которого является данный ЭЛН
        /// А так же код ЭЛН, продолжением которого является текущий ЭЛН. Формируется только для
        /// третьего и последующих ЭЛН, связанных с защитой прав инвалидов
        /// </summary>
        public string NextLnCode {
            get;
            set;
        }
    }

    /// <summary>
    /// TreatDt1 is non-nullable and reads as DateTime.MinValue if unset. TreatDt2 may be null,
    /// which allows a period with no end date.
    /// </summary>
    public class Period {
        /// <summary>
        /// Дата начала периода лечения
        /// </summary>
        public DateTime TreatDt1 {
            get;
            set;
        }

        /// <summary>
        /// Дата окончания периода лечения
        /// </summary>
        public DateTime? TreatDt2 {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор врача из ФРМР
        /// </summary>
        public string IdDoctor {
            get;
            set;
        }

        /// <summary>
        /// Должность руководителя
        /// </summary>
        public string TreatDoctorRole {
            get;
            set;
        }
        public string TreatDoctor {
            get;
            set;
        }
        public string TreatChairman {
            get;
            set;
        }
        public string TreatChairmanRole {
            get;
            set;
        }

        /// <summary>
        /// Uppercases names, roles and IdDoctor; dates are untouched, and null strings stay null.
        /// </summary>
        public void ToUpperCase() {
            TreatChairman = TreatChairman?.ToUpper();
            TreatChairmanRole = TreatChairmanRole?.ToUpper();
            TreatDoctorRole = TreatDoctorRole?.ToUpper();
            TreatDoctor = TreatDoctor?.ToUpper();
            IdDoctor = IdDoctor?.ToUpper();
        }
    }
}
