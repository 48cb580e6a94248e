/*
 * Returns the text built by SysInfo.GetSysInfo over GET as an HTML page.
 */
using MinoLor.Fss.Core.Tools;
using System.Net.Http;
using System.Text;
using System.Web.Http;

namespace MinoLor.Fss.Web.Api.Controllers
{
    public class SysInfoController : ApiController
    {
        [HttpGet]
        [Route("GetSysInfo")]
        public HttpResponseMessage GetSysInfo()
        {
            string result = SysInfo.GetSysInfo();
            HttpResponseMessage toResponse = new HttpResponseMessage();
            toResponse.Content = new StringContent(result, Encoding.Default);
            // StringContent sets text/plain by default. Only the media type is replaced here, so
            // the charset taken from Encoding.Default stays in the header.
            toResponse.Content.Headers.ContentType.MediaType = "text/html";
            return toResponse;
        }
    }
}
