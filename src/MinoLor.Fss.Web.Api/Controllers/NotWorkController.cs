/*
 * Serves Ln documents. Some actions build or sign XML blocks of an Ln through SignFss2 and remove
 * signed blocks. Others send, disable and fetch Ln records and request number ranges through
 * WcfFss. Each action passes the bound request to a static helper and returns that helper's
 * OperationResult unchanged. Some requests are normalised with ToUpperCase first. The controller
 * also repeats the certificate, detached-signing, XML-signing and signature-checking actions of
 * CryptoController with the same behaviour, and holds no state.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Xml;
using MinoLor.Fss.Core;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.InternalModels;
using MinoLor.Fss.Dto.Models;
using MinoLor.Fss.Dto.Models.Fss2;

namespace MinoLor.Fss.Web.Api.Controllers
{
    /// <summary>
    /// Контроллер Портала сервисов (не работа, а электронные документы)
    /// </summary>
    public class NotWorkController : ApiController
    {
        /// <summary>
        /// тестовый метод
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public OperationResult<string> Get()
        {
            // A GET that returns fixed text and touches no helper, so it only shows that the
            // service answers.
            return OperationResult<string>.Success("Тестовый метод\nWork");
        }

        [HttpPost]
        [Route("AddPeriodBlockToXml")]
        public OperationResult<string> AddPeriodBlockToXml([FromBody] SignPeriod period)
        {
            // The bound request object is changed in place by ToUpperCase before the block is
            // built. SignPeriod below does the same, so adding the block and signing it work from
            // identically normalised data.
            period.ToUpperCase();
            return SignFss2.AddPeriodBlockToLnXml(period);
        }

        [HttpPost]
        [Route("SignPeriod")]
        public OperationResult<string> SignPeriod([FromBody] SignPeriod period)
        {
            period.ToUpperCase();
            return SignFss2.SignPeriod(period);
        }

        [HttpPost]
        [Route("AddBreakModeBlockToXml")]
        public OperationResult<string> AddBreakModeBlockToXml([FromBody] SignHospitalBreach breakMode)
        {
            // The break-mode and result requests below are passed on as bound, with no ToUpperCase
            // call.
            return SignFss2.AddBreakModeBlockToLnXml(breakMode);
        }

        [HttpPost]
        [Route("SignBreakMode")]
        public OperationResult<string> SignBreakMode([FromBody] SignHospitalBreach breakMode)
        {
            return SignFss2.SignBreakMode(breakMode);
        }

        [HttpPost]
        [Route("AddLnResultBlockToXml")]
        public OperationResult<string> AddLnResultBlockToXml([FromBody] SignLnResult res)
        {
            return SignFss2.AddLnResultBlockToLnXml(res);
        }

        [HttpPost]
        [Route("SignLnResult")]
        public OperationResult<string> SignLnResult([FromBody] SignLnResult res)
        {
            return SignFss2.SignLnResult(res);
        }

        [HttpPost]
        [Route("UnsignBlock")]
        public OperationResult<string> UnsignBlock([FromBody] UnsignPart unsign)
        {
            return SignFss2.UnsignBlock(unsign);
        }

        [HttpPost]
        [Route("SendLn")]
        public OperationResult<ResponseSendLn> SendLn([FromBody] RequestSendLn ln)
        {
            // Normalisation applies only when Version is exactly "2.0" and no LnHash is supplied.
            // For example, Version "2.0" with LnHash "" is upper-cased, while Version "2.0" with a
            // hash present, or Version "1.1", is sent unchanged.
            if (ln.Version == "2.0" && string.IsNullOrEmpty(ln.LnHash))
            {
                ln.ToUpperCase();
            }
            return WcfFss.SendLnToFss(ln);
        }

        [HttpPost]
        [Route("DisableLn")]
        public OperationResult<string> DisableLn([FromBody] RequestDisableLn dis)
        {
            return WcfFss.DisableLn(dis);
        }

        [HttpPost]
        [Route("GetLn")]
        public OperationResult<Ln> GetLn([FromBody] RequestGetLn get)
        {
            return WcfFss.GetLnData(get);
        }

        [HttpPost]
        [Route("GetNumRange")]
        public OperationResult<string[]> GetNumRange([FromBody] RequestGetNewLnNumRange getRange)
        {
            return WcfFss.GetNewLnNumRange(getRange);
        }

        /// <summary>
        /// This action is named by ActionName instead of a Route attribute, so a request reaches it
        /// under the name GetLNListBySnils and the Async suffix is irrelevant.
        /// </summary>
        [HttpPost]
        [ActionName("GetLNListBySnils")]
        public async Task<OperationResult<System.Collections.Generic.IEnumerable<ShortLn>>> GetLNListBySnilsAsync([FromBody] RequestGetLNListBySnils get)
        {
            // This is the only asynchronous action in the controller; it awaits the WCF helper
            // instead of blocking the request thread.
            return await WcfFss.GetLNListBySnilsAsync(get);
        }

        [HttpPost]
        [Route("GetCetificateInfo")]
        public OperationResult<CertificateInfo> GetCetificateInfo(
            [FromBody] CertificateInfoGet certGet)
        {
            return CertTools.GetCetificateInfo(certGet);
        }

        [HttpPost]
        [Route("DetachedSign")]
        public OperationResult<byte[]> DetachedSign([FromBody] object b64String, string numCert = "")
        {
            // Binding and the dynamic cast work as in CryptoController.DetachedSign.
            return SecurityTools.DetachedSign((string)(dynamic)b64String, numCert);
        }

        [HttpPost]
        [Route("SignFormedXml")]
        public OperationResult<string> SignFormedXml([FromBody] FormedXmlSign<SignAttributes> formedXmlSign)
        {
            return SecurityTools.SignFormedXml(formedXmlSign);
        }

        [HttpPost]
        [Route("CheckSignature")]
        public OperationResult<bool> CheckSignature([FromBody] string xmlDocument)
        {
            try
            {
                // Whitespace is kept so the canonicalized content, and therefore the signature
                // digest, matches what was signed.
                XmlDocument xDoc = new  XmlDocument() { PreserveWhitespace = true };
                xDoc.LoadXml(xmlDocument);
                SecurityTools.VerifySmevRequestSignature(xDoc);
                return OperationResult<bool>.Success(true);
            }
            catch (Exception ex)
            {
                return OperationResult<bool>.Error(ex, false);
            }
        }
    }
}
