/*
 * Enables CORS for the origins in the corsOrigins setting with any header and method. It then maps
 * convention routes in order: controller only, then controller with a numeric id, then controller
 * with an action. The proxy route is last, and its requests go through ProxyHandler instead of any
 * controller. Routes are tried in registration order and the first match wins.
 */
using System.Configuration;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;

namespace MinoLor.Fss.Web.Api
{
    /// <summary>
    /// Конфигуратор
    /// </summary>
    public static class WebApiConfig
    {
        /// <summary>
        /// Регистрация роутов
        /// </summary>
        /// <param name="config"></param>
        public static void Register(HttpConfiguration config)
        {
            EnableCorsAttribute cors = new EnableCorsAttribute(ConfigurationManager.AppSettings["corsOrigins"], "*", "*");
            config.EnableCors(cors);

            config.Routes.MapHttpRoute(
                name: "ControllerOnly",
                routeTemplate: "api/{controller}"
            );

            // The digits-only constraint keeps a segment like "DetachedSign" from being taken as
            // an id. For example, api/Crypto/42 matches here, while api/Crypto/Jws falls through
            // to the action route.
            config.Routes.MapHttpRoute(
                name: "ControllerAndId",
                routeTemplate: "api/{controller}/{id}",
                defaults: null,
                constraints: new { id = "^\\d+$" }
            );

            config.Routes.MapHttpRoute(
                name: "ControllerAndAction",
                routeTemplate: "api/{controller}/{action}"
            );

            // ProxyHandler never calls base.SendAsync, so the inner HttpClientHandler in this
            // pipeline is not reached. Requests leave through ProxyHandler's static client
            // instead.
            config.Routes.MapHttpRoute(
                name: "Proxy",
                routeTemplate: "proxy/{*path}",
                defaults: new { path = RouteParameter.Optional },
                constraints: null,
                handler: HttpClientFactory.CreatePipeline(
                                new HttpClientHandler(),
                                new DelegatingHandler[] { new ProxyHandler() }));
        }
    }
}
