/*
 * Helpers for the integration tests: they post JSON bodies to the locally running service over
 * HTTP, unwrap its result envelope, and build the anonymous request objects the tests send. Post
 * blocks on the async calls and returns the parsed body whatever the HTTP status. Data and Errors
 * then assert that "result" is Success or Error and return the "data" token or the joined error
 * messages. Period picks the certificate number and the default doctor info from one flag and
 * spaces periods by their number.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinoLor.Fss.Tests
{
    /// <summary>
    /// Вызовы сервиса, запущенного командой start.sh, и данные тестовых сертификатов
    /// </summary>
    internal static class Api
    {
        /// <summary>
        /// These are the test certificate numbers; Period passes Doctor or Chairman as CertNum
        /// through Settings.
        /// </summary>
        public const string Lpu = "0A00000000000001";
        public const string Doctor = "0A00000000000002";
        public const string Chairman = "0A00000000000003";
        public const string Fss = "0A00000000000004";
        public const string Ogrn = "1027700000017";

        /// <summary>
        /// One client is shared by every call. A request running past two minutes is cancelled, and
        /// the blocking .Result in Post then throws an AggregateException.
        /// </summary>
        public static readonly HttpClient Client = new HttpClient
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/"),
            Timeout = TimeSpan.FromMinutes(2)
        };

        public static JObject Post(string path, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // The status code is not checked, so error responses reach Data or Errors too, as long
            // as their body is JSON.
            var response = Client.PostAsync(path, content).Result;
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        public static JToken Data(JObject result)
        {
            // The whole response is the assertion message, so a failing test shows what the
            // service returned.
            Assert.True((string)result["result"] == "Success", result.ToString());
            return result["data"];
        }

        public static string Errors(JObject result)
        {
            Assert.True((string)result["result"] == "Error", result.ToString());
            // Each error's Message field is read and the results are joined, so two errors "A" and
            // "B" give "A; B".
            return string.Join("; ", result["errors"].Select(e => (string)e["Message"]));
        }

        public static object Doc(string surname, string name, string patronymic, string snils)
        {
            return new { Surname = surname, Name = name, Patronymic = patronymic, Snils = snils };
        }

        /// <summary>
        /// The two SNILS values are written in different formats, one with separators and one
        /// without, so both spellings reach the service.
        /// </summary>
        public static readonly object Ivanov = Doc("Иванов", "Иван", "Иванович", "112-233-445 95");
        public static readonly object Petrov = Doc("Петров", "Пётр", "Петрович", "11223344696");

        public static object Settings(string lnCode, string lnXml, string certNum)
        {
            // Ogrn is the same for every request, and IsDesktop is always false.
            return new { LnCode = lnCode, LnXml = lnXml, CertNum = certNum, Ogrn = Ogrn, IsDesktop = false };
        }

        /// <summary>
        /// Период нетрудоспособности: врача (chairman == false) или председателя ВК
        /// </summary>
        public static object Period(string lnCode, string lnXml, int num, bool chairman = false, object doctorInfo = null)
        {
            // Each step in num shifts both dates by 10 days, so period num+1 starts the day after
            // period num ends. IsDoc is the inverse of chairman, and the same flag picks the
            // certificate and the default doctor info.
            return new
            {
                Num = num,
                IsDoc = !chairman,
                TreatDt1 = new DateTime(2026, 12, 1).AddDays(10 * (num - 1)),
                TreatDt2 = new DateTime(2026, 12, 10).AddDays(10 * (num - 1)),
                TreatDoctorRole = "Терапевт",
                TreatDoctor = "Иванов Иван Иванович",
                TreatChairmanRole = "Заведующий",
                TreatChairman = "Петров Пётр Петрович",
                Settings = Settings(lnCode, lnXml, chairman ? Chairman : Doctor),
                DoctorInfo = doctorInfo ?? (chairman ? Petrov : Ivanov)
            };
        }
    }
}
