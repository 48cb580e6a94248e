/*
 * Exercises the sick-leave (ЭЛН) exchange routes of api/NotWork end to end: allocating numbers,
 * sending an ЭЛН built from signed period blocks, reading it back, closing, annulling and listing
 * by SNILS. The helpers chain together: NewNumbers supplies codes, SignedPeriods builds the signed
 * XML, Ln wraps it into a SendLn body and GetLn reads the stored record. Every call passes the
 * same Crypto settings. The tests rely on state kept by the service between calls, such as issued
 * numbers and the LnHash returned by a send.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinoLor.Fss.Tests
{
    /// <summary>
    /// Обмен с сервисом ЭЛН ФСС (в тестах - его заменитель из stubs/FssService)
    /// </summary>
    public class FssTests
    {
        /// <summary>
        /// The request is signed with the Api.Lpu certificate and encrypted for the Api.Fss
        /// certificate, and UseValidation is switched on.
        /// </summary>
        private static readonly object Crypto = new { CertNum = Api.Lpu, CertEncryptNum = Api.Fss, UseValidation = true };

        /// <summary>
        /// Asks the service for count fresh numbers for Api.Ogrn and converts the answer data to a
        /// string array.
        /// </summary>
        private static string[] NewNumbers(int count)
        {
            return Api.Data(Api.Post("api/NotWork/GetNumRange", new { CntNumbers = count, Ogrn = Api.Ogrn, Settings = Crypto })).ToObject<string[]>();
        }

        private static object Ln(string lnCode, string snils, string lnXml, string lnHash = null)
        {
            return new
            {
                Snils = snils, Surname = "Сергеев", Name = "Сергей", Patronymic = "Сергеевич",
                LnCode = lnCode, PrimaryFlag = true, DuplicateFlag = false, LnDate = new DateTime(2026, 12, 1),
                LpuName = "ГБУЗ Городская поликлиника № 1", LpuAddress = "Москва", LpuOgrn = Api.Ogrn,
                Birthday = new DateTime(1980, 5, 17), Gender = 1, Reason1 = "01", Diagnos = "J06.9",
                TreatPeriods = new[]
                {
                    new { TreatDt1 = new DateTime(2026, 12, 1), TreatDt2 = new DateTime(2026, 12, 10), TreatDoctorRole = "Терапевт", TreatDoctor = "Иванов Иван Иванович", TreatChairman = "Петров Пётр Петрович", TreatChairmanRole = "Заведующий" },
                    new { TreatDt1 = new DateTime(2026, 12, 11), TreatDt2 = new DateTime(2026, 12, 20), TreatDoctorRole = "Терапевт", TreatDoctor = "Иванов Иван Иванович", TreatChairman = (string)null, TreatChairmanRole = (string)null }
                },
                LnXml = lnXml, LnHash = lnHash, Version = "2.0", Settings = Crypto
            };
        }

        /// <summary>
        /// Each call extends the XML returned by the previous one: the doctor for period 1, then
        /// the chairman for period 1, then the doctor for period 2. The chairman must come after
        /// the doctor, because LnXmlTests expects an error when the chairman signs a period its
        /// doctor has not signed.
        /// </summary>
        private static string SignedPeriods(string lnCode)
        {
            string xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(lnCode, "", 1)));
            xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(lnCode, xml, 1, chairman: true)));
            return (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(lnCode, xml, 2)));
        }

        private static JToken GetLn(string lnCode, string snils)
        {
            return Api.Data(Api.Post("api/NotWork/GetLn", new { Number = lnCode, Snils = snils, Ogrn = Api.Ogrn, Settings = Crypto }));
        }

        [Fact]
        public void NumberRangeHoldsNewUniqueNumbers()
        {
            // Two separate requests (3 + 2) must yield 5 distinct values, so numbers are not
            // repeated across calls. Each value must be exactly 12 digits.
            string[] numbers = NewNumbers(3).Concat(NewNumbers(2)).ToArray();
            Assert.Equal(5, numbers.Distinct().Count());
            Assert.All(numbers, n => Assert.Matches("^[0-9]{12}$", n));
        }

        [Fact]
        public void LnIsSentReadClosedAndAnnulled()
        {
            // A freshly issued number keeps this test independent of records left by earlier runs.
            string lnCode = NewNumbers(1)[0];
            string periods = SignedPeriods(lnCode);
            var sent = Api.Data(Api.Post("api/NotWork/SendLn", Ln(lnCode, "12345678964", periods)));
            // After the first send the state is expected to be "010". The request XML carries the
            // medical-organisation actor built from Api.Ogrn.
            Assert.Equal("010", (string)sent["LnState"]);
            Assert.Contains("Signature", (string)sent["ResponseXml"]);
            Assert.Contains("http://eln.fss.ru/actor/mo/" + Api.Ogrn, (string)sent["RequestXml"]);

            var ln = GetLn(lnCode, "12345678964");
            // Names sent in mixed case are read back upper-cased.
            Assert.Equal("СЕРГЕЕВ", (string)ln["Surname"]);
            Assert.Equal(2, ln["TreatPeriods"].Count());
            Assert.Equal("ПЕТРОВ ПЁТР ПЕТРОВИЧ", (string)ln["TreatPeriods"][0]["TreatChairman"]);
            Assert.NotNull((string)ln["ResponseXml"]);

            // Appending "0" to the returned hash makes it differ from the stored one, so this
            // resend is expected to fail.
            string stale = (string)sent["LnHash"] + "0";
            Api.Errors(Api.Post("api/NotWork/SendLn", Ln(lnCode, "12345678964", periods, stale)));

            // The result block is signed on top of the already signed periods. Resending with the
            // real previous hash then moves the state to "030".
            var result = new { ReturnDateLpu = new DateTime(2026, 12, 21), Settings = Api.Settings(lnCode, periods, Api.Doctor), DoctorInfo = Api.Ivanov };
            string closed = (string)Api.Data(Api.Post("api/NotWork/SignLnResult", result));
            var resent = Api.Data(Api.Post("api/NotWork/SendLn", Ln(lnCode, "12345678964", closed, (string)sent["LnHash"])));
            Assert.Equal("030", (string)resent["LnState"]);
            // The date is compared as yyyy-MM-dd, so any time part in the returned value is
            // ignored.
            Assert.Equal("2026-12-21", ((DateTime)GetLn(lnCode, "12345678964")["LnResult"]["ReturnDateLpu"]).ToString("yyyy-MM-dd"));

            // Annulling with code "010" moves the state to "090". A second annul with a SNILS that
            // does not match is expected to fail.
            var disable = new { Number = lnCode, Snils = "12345678964", Ogrn = Api.Ogrn, NotWorkDocDisableCode = "010", Reason = "Ошибка", Settings = Crypto };
            Api.Data(Api.Post("api/NotWork/DisableLn", disable));
            Assert.Equal("090", (string)GetLn(lnCode, "12345678964")["LnState"]);
            Api.Errors(Api.Post("api/NotWork/DisableLn", new { Number = lnCode, Snils = "11111111111", Ogrn = Api.Ogrn, NotWorkDocDisableCode = "010", Settings = Crypto }));
        }

        [Fact]
        public void UnknownLnIsAnError()
        {
            // Number 000000000000 was never issued. The error answer still carries data whose
            // ResponseXml holds the service's reply.
            var result = Api.Post("api/NotWork/GetLn", new { Number = "000000000000", Snils = "12345678964", Ogrn = Api.Ogrn, Settings = Crypto });
            Api.Errors(result);
            Assert.NotNull((string)result["data"]["ResponseXml"]);
        }

        [Fact]
        public void PatientsLnsAreListedBySnils()
        {
            // Builds an 11-character SNILS from "1" plus ten digits of the current tick count.
            // Collisions with other runs are then unlikely, so the list holds only the two records
            // sent here.
            string snils = "1" + DateTime.Now.Ticks.ToString().Substring(8, 10);
            string[] numbers = NewNumbers(2);
            foreach (string lnCode in numbers)
            {
                Api.Data(Api.Post("api/NotWork/SendLn", Ln(lnCode, snils, SignedPeriods(lnCode))));
            }
            var list = Api.Data(Api.Post("api/NotWork/GetLNListBySnils", new { Snils = snils, Ogrn = Api.Ogrn, Settings = Crypto }));
            // Both sides are sorted, so the order in which the service lists records does not
            // matter.
            Assert.Equal(numbers.OrderBy(n => n), list.Select(l => (string)l["Number"]).OrderBy(n => n));
            Assert.All(list, l => Assert.Equal("010", (string)l["StateCode"]));
            Assert.All(list, l => Assert.Equal(Api.Ogrn, (string)l["LpuOgrn"]));
        }
    }
}
