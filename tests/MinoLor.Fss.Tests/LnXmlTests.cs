using System;
using System.Xml;
using Xunit;

namespace MinoLor.Fss.Tests
{
    /// <summary>
    /// Блоки ЭЛН (периоды, режим, результат), их подписи и снятие подписей
    /// </summary>
    public class LnXmlTests
    {
        /// <summary>
        /// A fixed code is enough here, because these tests only build and sign XML and never send
        /// it.
        /// </summary>
        private const string Code = "900000000001";
        private const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        /// <summary>
        /// Parses the XML and returns the first element anywhere whose wsu:Id equals id. It returns
        /// null when there is no match, so it serves both presence and absence checks.
        /// </summary>
        private static XmlElement Block(string xml, string id)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("wsu", Wsu);
            return doc.SelectSingleNode("//*[@wsu:Id='" + id + "']", ns) as XmlElement;
        }

        /// <summary>
        /// A plain substring search that relies on the serialised attribute being written exactly
        /// as actor="..." with double quotes.
        /// </summary>
        private static bool HasActor(string xml, string block)
        {
            return xml.Contains("actor=\"http://eln.fss.ru/actor/doc/" + Code + "_" + block + "\"");
        }

        [Fact]
        public void PeriodBlocksOfDoctorsAndChairmanAreAdded()
        {
            string xml = (string)Api.Data(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, "", 1)));
            xml = (string)Api.Data(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, xml, 1, chairman: true)));
            xml = (string)Api.Data(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, xml, 2)));

            // Period 1's doctor part becomes block 3 (ELN_<code>_3_doc), and its chairman part
            // becomes block 3_vk.
            var first = Block(xml, "ELN_" + Code + "_3_doc");
            Assert.Equal("2026-12-01", first["treatDt1"].InnerText);
            // Roles and names come back upper-cased.
            Assert.Equal("ТЕРАПЕВТ", first["treatDoctorRole"].InnerText);
            var chairman = Block(xml, "ELN_" + Code + "_3_vk");
            Assert.Equal("ПЕТРОВ ПЁТР ПЕТРОВИЧ", chairman["treatChairman"].InnerText);
            Assert.Equal("2026-12-11", Block(xml, "ELN_" + Code + "_4_doc")["treatDt1"].InnerText);

            // Only periods 1 and 2 exist, so period 4 is rejected with an error naming "Num: 4". A
            // chairman block for period 3 is rejected because its doctor part is missing.
            Assert.Contains("Num: 4", Api.Errors(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, xml, 4))));
            Assert.Contains("подпись врача 3 периода", Api.Errors(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, xml, 3, chairman: true))));
        }

        [Fact]
        public void BreakModeBlockIsAdded()
        {
            // The breach-mode block gets id ELN_<code>_1_doc, and its date is written as
            // yyyy-MM-dd.
            var breach = new { HospitalBreachCode = "23", HospitalBreachDt = new DateTime(2026, 12, 3), Settings = Api.Settings(Code, "", Api.Doctor) };
            string xml = (string)Api.Data(Api.Post("api/NotWork/AddBreakModeBlockToXml", breach));
            var block = Block(xml, "ELN_" + Code + "_1_doc");
            Assert.Equal("23", block["hospitalBreachCode"].InnerText);
            Assert.Equal("2026-12-03", block["hospitalBreachDt"].InnerText);
        }

        [Fact]
        public void ResultBlockHoldsReturnDateOrMseResult()
        {
            var back = new { ReturnDateLpu = new DateTime(2026, 12, 21), NextLnCode = "900000000002", Settings = Api.Settings(Code, "", Api.Doctor) };
            var block = Block((string)Api.Data(Api.Post("api/NotWork/AddLnResultBlockToXml", back)), "ELN_" + Code + "_2_doc");
            Assert.Equal("2026-12-21", block["returnDateLpu"].InnerText);
            Assert.Equal("900000000002", block["nextLnCode"].InnerText);

            // When MseResult is given, the block holds mseResult and otherStateDt. returnDateLpu
            // is left out even though it was passed in.
            var mse = new { MseResult = "31", OtherStateDt = new DateTime(2026, 12, 20), ReturnDateLpu = new DateTime(2026, 12, 21), Settings = Api.Settings(Code, "", Api.Doctor) };
            block = Block((string)Api.Data(Api.Post("api/NotWork/AddLnResultBlockToXml", mse)), "ELN_" + Code + "_2_doc");
            Assert.Equal("31", block["mseResult"].InnerText);
            Assert.Equal("2026-12-20", block["otherStateDt"].InnerText);
            Assert.Null(block["returnDateLpu"]);
        }

        [Fact]
        public void SignedPeriodsOfDoctorAndChairmanVerify()
        {
            // SignPeriod both adds the block and signs it, starting from empty XML. The whole
            // document must verify after each signature.
            string xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, "", 1)));
            Assert.True(HasActor(xml, "3_doc"));
            Assert.True((bool)Api.Data(Api.Post("api/NotWork/CheckSignature", xml)));

            xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, xml, 1, chairman: true)));
            Assert.True(HasActor(xml, "3_vk"));
            Assert.True((bool)Api.Data(Api.Post("api/NotWork/CheckSignature", xml)));

            // Signing the chairman part again on XML that already has it keeps both actors and the
            // doctor's block.
            string again = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, xml, 1, chairman: true)));
            Assert.True(HasActor(again, "3_doc") && HasActor(again, "3_vk"));
            Assert.NotNull(Block(again, "ELN_" + Code + "_3_doc"));

            // On the Crypto route, "3_vk" returns the chairman's certificate. On the NotWork
            // route, "3" resolves to the doctor's certificate, whose NotAfter must lie in the
            // future. Block "4" does not exist, so that request goes to Api.Errors.
            var info = Api.Data(Api.Post("api/Crypto/GetCetificateInfo", new { StrData = xml, BlockName = "3_vk" }));
            Assert.Contains("Петров", (string)info["Name"]);
            info = Api.Data(Api.Post("api/NotWork/GetCetificateInfo", new { StrData = xml, BlockName = "3" }));
            Assert.Contains("Иванов", (string)info["Name"]);
            Assert.True((DateTime)info["NotAfter"] > DateTime.Now);
            Api.Errors(Api.Post("api/Crypto/GetCetificateInfo", new { StrData = xml, BlockName = "4" }));
        }

        [Fact]
        public void SigningChecksTheSignerAgainstTheCertificate()
        {
            // Signing fails when DoctorInfo does not match the certificate. The error quotes the
            // mismatching surname or SNILS, and an unknown certificate number gives "не найден".
            string error = Api.Errors(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, "", 1, doctorInfo: Api.Doc("Сидоров", "Иван", "Иванович", ""))));
            Assert.Contains("Сидоров", error);
            error = Api.Errors(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, "", 1, doctorInfo: Api.Doc("", "", "", "11223344696"))));
            Assert.Contains("11223344696", error);
            var unknown = new { Num = 1, IsDoc = true, TreatDt1 = new DateTime(2026, 12, 1), Settings = Api.Settings(Code, "", "0A0000000000FFFF") };
            Assert.Contains("не найден", Api.Errors(Api.Post("api/NotWork/SignPeriod", unknown)));
        }

        [Fact]
        public void BreakModeAndResultAreSigned()
        {
            // The breach block is signed first and the result block on top of it, so both actors
            // must be present afterwards. Passing Api.Petrov as DoctorInfo with the Api.Doctor
            // certificate is expected to fail.
            var breach = new { HospitalBreachCode = "24", HospitalBreachDt = new DateTime(2026, 12, 4), Settings = Api.Settings(Code, "", Api.Doctor), DoctorInfo = Api.Ivanov };
            string xml = (string)Api.Data(Api.Post("api/NotWork/SignBreakMode", breach));
            Assert.True(HasActor(xml, "1_doc"));
            Assert.True((bool)Api.Data(Api.Post("api/NotWork/CheckSignature", xml)));

            var result = new { ReturnDateLpu = new DateTime(2026, 12, 21), Settings = Api.Settings(Code, xml, Api.Doctor), DoctorInfo = Api.Ivanov };
            xml = (string)Api.Data(Api.Post("api/NotWork/SignLnResult", result));
            Assert.True(HasActor(xml, "2_doc") && HasActor(xml, "1_doc"));

            var wrong = new { ReturnDateLpu = new DateTime(2026, 12, 21), Settings = Api.Settings(Code, "", Api.Doctor), DoctorInfo = Api.Petrov };
            Api.Errors(Api.Post("api/NotWork/SignLnResult", wrong));
        }

        [Fact]
        public void UnsignBlockRemovesBlockAndSignature()
        {
            string xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, "", 1)));
            xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, xml, 1, chairman: true)));
            xml = (string)Api.Data(Api.Post("api/NotWork/SignPeriod", Api.Period(Code, xml, 2)));

            // Removing "3_vk" drops the chairman's block and its signature but keeps the doctor's
            // part of period 3.
            string noVk = (string)Api.Data(Api.Post("api/NotWork/UnsignBlock", new { BlockName = "3_vk", LnCode = Code, LnXml = xml }));
            Assert.False(HasActor(noVk, "3_vk"));
            Assert.True(HasActor(noVk, "3_doc"));
            Assert.Null(Block(noVk, "ELN_" + Code + "_3_vk"));

            // Removing "4" drops period 2's doctor block and signature, and block 3_doc stays.
            string noSecond = (string)Api.Data(Api.Post("api/NotWork/UnsignBlock", new { BlockName = "4", LnCode = Code, LnXml = noVk }));
            Assert.False(HasActor(noSecond, "4_doc"));
            Assert.Null(Block(noSecond, "ELN_" + Code + "_4_doc"));
            Assert.NotNull(Block(noSecond, "ELN_" + Code + "_3_doc"));

            string unsigned = (string)Api.Data(Api.Post("api/NotWork/AddPeriodBlockToXml", Api.Period(Code, "", 1)));
            // UnsignBlock on XML without signatures fails with "неверно сформированную", and an
            // empty BlockName fails with "Наименование блока".
            Assert.Contains("неверно сформированную", Api.Errors(Api.Post("api/NotWork/UnsignBlock", new { BlockName = "3", LnCode = Code, LnXml = unsigned })));
            Assert.Contains("Наименование блока", Api.Errors(Api.Post("api/NotWork/UnsignBlock", new { BlockName = "", LnCode = Code, LnXml = xml })));
        }
    }
}
