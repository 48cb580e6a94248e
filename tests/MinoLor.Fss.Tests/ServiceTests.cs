using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinoLor.Fss.Tests
{
    public class ServiceTests
    {
        // источник из настройки corsOrigins (Web.config)
        private const string Origin = "http://localhost";

        [Fact]
        public void ServiceCheckAnswersWork()
        {
            // The answer is JSON whose data contains "Work".
            var result = JObject.Parse(Api.Client.GetStringAsync("api/NotWork").Result);
            Assert.Contains("Work", (string)Api.Data(result));
        }

        [Fact]
        public void SysInfoIsAnHtmlPageAboutTheHost()
        {
            var response = Api.Client.GetAsync("api/SysInfo").Result;
            string page = response.Content.ReadAsStringAsync().Result;
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            // The page must contain the test machine's name, so the service is expected to run on
            // the same host as the tests.
            Assert.Contains(Environment.MachineName, page);
            Assert.Contains("<html>", page);
        }

        [Fact]
        public void ProxyPassesAnyVerbToTheTargetHost()
        {
            var get = new HttpRequestMessage(HttpMethod.Get, "proxy/api/NotWork");
            get.Headers.Add("TargetHost", "http://127.0.0.1:8080");
            // The proxied GET returns the target's own JSON answer.
            var answer = JObject.Parse(Api.Client.SendAsync(get).Result.Content.ReadAsStringAsync().Result);
            Assert.Contains("Work", (string)Api.Data(answer));

            // The POST body is forwarded, and the target's error text ("Наименование блока", from
            // an empty BlockName) comes back unchanged.
            var post = new HttpRequestMessage(HttpMethod.Post, "proxy/api/NotWork/UnsignBlock")
            {
                Content = new StringContent("{\"BlockName\":\"\",\"LnCode\":\"1\"}", System.Text.Encoding.UTF8, "application/json")
            };
            post.Headers.Add("TargetHost", "http://127.0.0.1:8080");
            var error = JObject.Parse(Api.Client.SendAsync(post).Result.Content.ReadAsStringAsync().Result);
            Assert.Contains("Наименование блока", Api.Errors(error));

            var unreachable = new HttpRequestMessage(HttpMethod.Get, "proxy/api/NotWork");
            unreachable.Headers.Add("TargetHost", "http://127.0.0.1:9");
            // A target that cannot be reached gives 400.
            Assert.Equal(HttpStatusCode.BadRequest, Api.Client.SendAsync(unreachable).Result.StatusCode);

            var notListed = new HttpRequestMessage(HttpMethod.Get, "proxy/api/NotWork");
            // A host missing from the allowed targets is refused with 400, and the text names the
            // proxyTargetHosts setting.
            notListed.Headers.Add("TargetHost", "http://127.0.0.1:8091");
            var refused = Api.Client.SendAsync(notListed).Result;
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Contains("proxyTargetHosts", refused.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void CorsAnswersCarryAllowOriginAndPreflightIsAnswered()
        {
            var get = new HttpRequestMessage(HttpMethod.Get, "api/NotWork");
            get.Headers.Add("Origin", Origin);
            // The allowed origin is echoed back on direct calls and also on answers that pass
            // through the proxy.
            Assert.Equal(Origin, Api.Client.SendAsync(get).Result.Headers.GetValues("Access-Control-Allow-Origin").Single());

            var viaProxy = new HttpRequestMessage(HttpMethod.Get, "proxy/api/NotWork");
            viaProxy.Headers.Add("Origin", Origin);
            viaProxy.Headers.Add("TargetHost", "http://127.0.0.1:8080");
            Assert.Equal(Origin, Api.Client.SendAsync(viaProxy).Result.Headers.GetValues("Access-Control-Allow-Origin").Single());

            // The preflight must return 200 and echo the requested method and headers exactly as
            // sent.
            var preflight = new HttpRequestMessage(HttpMethod.Options, "api/NotWork/SignPeriod");
            preflight.Headers.Add("Origin", Origin);
            preflight.Headers.Add("Access-Control-Request-Method", "POST");
            preflight.Headers.Add("Access-Control-Request-Headers", "content-type,x-request-id");
            var response = Api.Client.SendAsync(preflight).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("POST", response.Headers.GetValues("Access-Control-Allow-Methods").Single());
            Assert.Equal("content-type,x-request-id", response.Headers.GetValues("Access-Control-Allow-Headers").Single());

            var plain = Api.Client.GetAsync("api/NotWork").Result;
            // Without an Origin header, no Access-Control-Allow-Origin header is added.
            Assert.False(plain.Headers.Contains("Access-Control-Allow-Origin"));

            var other = new HttpRequestMessage(HttpMethod.Post, "api/Crypto/DetachedSign") { Content = new StringContent("\"AQID\"", System.Text.Encoding.UTF8, "application/json") };
            // An origin not in the settings gets no allow header, and its preflight is not
            // answered with 200.
            other.Headers.Add("Origin", "http://other.example");
            Assert.False(Api.Client.SendAsync(other).Result.Headers.Contains("Access-Control-Allow-Origin"));
            var otherPreflight = new HttpRequestMessage(HttpMethod.Options, "api/Crypto/DetachedSign");
            otherPreflight.Headers.Add("Origin", "http://other.example");
            otherPreflight.Headers.Add("Access-Control-Request-Method", "POST");
            Assert.NotEqual(HttpStatusCode.OK, Api.Client.SendAsync(otherPreflight).Result.StatusCode);
        }
    }
}
