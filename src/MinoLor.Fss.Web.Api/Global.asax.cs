using System.Web;
using System.Web.Http;

namespace MinoLor.Fss.Web.Api
{
    /// <summary>
    /// Класс для конфигурации Web API и, в частности, роутинга http-запросов
    /// </summary>
    public class WebApiApplication : HttpApplication
    {
        /// <summary>
        /// Метод для старта веб-сервиса
        /// </summary>
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
