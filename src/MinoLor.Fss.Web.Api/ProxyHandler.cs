/*
 * Forwards requests on the proxy route to the server named in the request's TargetHost header.
 * This happens only if that header's scheme, host and port appear in the proxyTargetHosts setting.
 * The incoming request object is rewritten and re-sent through one shared HttpClient. The upstream
 * response is returned without its Access-Control-Allow-Origin header. Any failure, including a
 * host outside the list or a missing header, becomes a 400 response carrying the exception text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MinoLor.Fss.Web.Api
{
    public class ProxyHandler : DelegatingHandler
    {
        /// <summary>
        /// A single static client is shared by all proxied requests, instead of creating a client,
        /// and new sockets, per call.
        /// </summary>
        static HttpClient client = new HttpClient();

        // Узлы (схема://узел:порт), на которые разрешено проксирование: настройка proxyTargetHosts, через запятую
        static readonly string[] targetHosts = (ConfigurationManager.AppSettings["proxyTargetHosts"] ?? string.Empty)
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => h.Trim().TrimEnd('/')).ToArray();

        protected async override Task<HttpResponseMessage>
            SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                var url = BuildTargetUri(request);
                request.RequestUri = url;
                // url.Host carries no port, so the Host header names only the target machine.
                request.Headers.Host = url.Host;

                if (request.Method == HttpMethod.Get)
                {
                    // The .NET Framework HTTP stack throws when a GET request carries a body, so
                    // any content bound to an incoming GET is dropped.
                    request.Content = null;
                }


                // ServicePointManager settings are process-wide. Setting them here on every
                // request affects every outgoing connection in the application.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // ResponseHeadersRead returns as soon as the headers arrive, so the upstream body
                // is streamed to the caller rather than buffered first.
                var httpResponseMessage = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                if (httpResponseMessage.Headers.Contains("Access-Control-Allow-Origin"))
                {
                    httpResponseMessage.Headers.Remove("Access-Control-Allow-Origin");
                }
                return httpResponseMessage;
            }
            catch (Exception ex)
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest)
                {
                    Content = new StringContent(
                        ex.Message
                        + (ex.InnerException != null ? ex.InnerException.Message : string.Empty)
                        + JsonConvert.SerializeObject(ex))
                };
            }
        }

        Uri BuildTargetUri(HttpRequestMessage request)
        {
            var url = new Uri(request.Headers.GetValues("TargetHost").FirstOrDefault() + request.RequestUri.PathAndQuery.Replace("/proxy", string.Empty));
            var host = url.GetLeftPart(UriPartial.Authority);
            if (!targetHosts.Contains(host, StringComparer.OrdinalIgnoreCase))
            {
                throw new Exception($"Узел {host} не входит в список разрешенных для проксирования (proxyTargetHosts)");
            }
            return url;
        }
    }
}
