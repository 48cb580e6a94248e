/*
 * Exposes certificate lookup, detached CMS signing and checking, XML signing, encryption and
 * decryption, and JWS creation and checking as POST actions. Each action passes its request body
 * to the static helpers in CertTools or SecurityTools and returns an OperationResult. The checking
 * and XML actions catch exceptions and turn them into error results with a false or null payload,
 * so these failures do not become HTTP errors. VerifyJwsAscii reuses VerifySignature: it rebuilds
 * the JWS signing input and takes the certificate from the header. The controller keeps no state
 * between calls.
 */
using Newtonsoft.Json;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.InternalModels;
using MinoLor.Fss.Dto.Models;
using MinoLor.Fss.Dto.Models.Jws;
using System;
using System.Text;
using System.Web.Http;
using System.Xml;

namespace MinoLor.Fss.Web.Api.Controllers
{
    public class CryptoController : ApiController
    {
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
            // Binding the body as object lets a raw JSON string literal through. The dynamic cast
            // then turns it into a string at run time. numCert comes from the query string and
            // defaults to empty.
            return SecurityTools.DetachedSign((string)(dynamic)b64String, numCert);
        }

        [HttpPost]
        [Route("VerifyDetachedSignature")]
        public OperationResult<bool> VerifyDetachedSignature([FromBody] VerificationCms signedData)
        {
            try
            {
                // Message and Signature arrive as base64. Malformed text makes FromBase64String
                // throw FormatException, which is caught below and returned as an error.
                byte[] msgByte = System.Convert.FromBase64String(signedData.Message);
                byte[] bytes = System.Convert.FromBase64String(signedData.Signature);
                // The helper's result is not inspected, so success means only that it returned
                // without throwing. A null IgnoreCertificate is treated as false.
                SecurityTools.VerifyDetachedSignature(msgByte, bytes, signedData.IgnoreCertificate ?? false, signedData.Signer);
                return OperationResult<bool>.Success(true);
            }
            catch (Exception ex)
            {
                return OperationResult<bool>.Error(ex.Message, false);
            }
        }


        [HttpPost]
        [Route("VerifySignature")]
        public OperationResult<bool> VerifySignature([FromBody] VerificationSign signedData)
        {
            try
            {
                // The certificate is passed in the body as base64-encoded bytes and decoded here,
                // before the message and the signature.
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(System.Convert.FromBase64String(signedData.Certificate));
                byte[] msgByte = System.Convert.FromBase64String(signedData.Message);
                byte[] bytes = System.Convert.FromBase64String(signedData.Signature);
                // A false result is reported as an invalid-signature error. Exceptions get a
                // separate error text that is prefixed to the exception message.
                if (SecurityTools.VerifySignature(msgByte, bytes, cert, signedData.IgnoreCertificate ?? false, signedData.Signer))
                {
                    return OperationResult<bool>.Success(true);
                }
                else
                {
                    return OperationResult<bool>.Error("Подпись не верна", false);
                }
            }
            catch (Exception ex)
            {
                return OperationResult<bool>.Error("Ошибка при проверке подписи: " + ex.Message, false);
            }
        }

        [HttpPost]
        [Route("SignFormedXml")]
        public OperationResult<string> SignFormedXml([FromBody] FormedXmlSign<SignAttributes> xmlSign)
        {
            return SecurityTools.SignFormedXml(xmlSign);
        }

        [HttpPost]
        [Route("SignSmevXml")]
        public OperationResult<string> SignSmevXml([FromBody] FormedXmlSign<SignSmevAttributes> smevXmlSign)
        {
            // This uses the same helper name as SignFormedXml but passes the SMEV-specific
            // attribute type as the generic argument.
            return SecurityTools.SignFormedXml(smevXmlSign);
        }

        [HttpPost]
        [Route("CheckSignature")]
        public OperationResult<bool> CheckSignature([FromBody] string xmlDocument)
        {
            try
            {
                // PreserveWhitespace keeps the whitespace exactly as received. An XML signature
                // digests the canonicalized content, so dropping whitespace would change the
                // digest and break verification.
                XmlDocument xDoc = new XmlDocument() { PreserveWhitespace = true };
                xDoc.LoadXml(xmlDocument);
                // No return value is checked, so any exception thrown by the helper is the only
                // way a signature is reported as bad.
                SecurityTools.VerifySmevRequestSignature(xDoc);
                return OperationResult<bool>.Success(true);
            }
            catch (Exception ex)
            {
                return OperationResult<bool>.Error(ex, false);
            }
        }

        [HttpPost]
        [Route("EncryptXml")]
        public OperationResult<string> EncryptXml([FromBody] XmlToEncrypt data)
        {
            try
            {
                XmlDocument document = SecurityTools.EncryptXml(data);
                // The whole encrypted document is returned as one string through OuterXml.
                return OperationResult<string>.Success(document.OuterXml);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex, null);
            }
        }

        [HttpPost]
        [Route("DecryptXml")]
        public OperationResult<string> DecryptXml([FromBody] XmlToDecrypt xmlToDecrypt)
        {
            try
            {
                return OperationResult<string>.Success(SecurityTools.Decrypt(xmlToDecrypt).OuterXml);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex, null);
            }
        }

        [HttpPost]
        [Route("Jws")]
        public OperationResult<string> Jws([FromBody] string data, string numCert = "")
        {
            try
            {
                // Null or empty input is rejected before signing. The thrown exception is caught
                // below and returned with a JWS-creation prefix.
                if (string.IsNullOrEmpty(data))
                {
                    throw new Exception($"Значение поля {nameof(data)} не заполнено");
                }

                return SecurityTools.CreateJws(data, numCert);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error($"Формирование jws: {ex.Message}");
            }
        }

        [HttpPost]
        [Route("VerifyJws")]
        [ActionName("VerifyJws")]
        public OperationResult<bool> VerifyJwsAscii([FromBody] string jwsString)
        {
            Jws jws = new Jws(jwsString);
            // The header segment is base64url-decoded and read as UTF-8 JSON. Its x5c field
            // supplies the signer certificate in plain base64.
            var header = JsonConvert.DeserializeObject<JwsHeader>(Encoding.UTF8.GetString(DecodeBase64Url(jws.Header)));
            // JWS signs the ASCII bytes of the still-encoded header and payload joined by a dot,
            // so the segments are not decoded here. For example, "eyJ...".."eyJ..." becomes
            // "eyJ....eyJ...".
            byte[] bMsg = Encoding.ASCII.GetBytes(jws.Header + '.' + jws.Payload);
            byte[] bSign = DecodeBase64Url(jws.Signature);
            // VerifySignature expects base64 fields, so the signing input and the raw signature
            // are base64-encoded again. The certificate is ignored and no signer is named.
            VerificationSign verification = new VerificationSign()
            {
                Message = Convert.ToBase64String(bMsg),
                Certificate = header.x5c,
                IgnoreCertificate = true,
                Signature = Convert.ToBase64String(bSign),
                Signer = null,
            };
            return VerifySignature(verification);
        }

        /// <summary>
        /// This maps the URL-safe alphabet back to standard base64 and restores the missing
        /// padding. For example, "YQ" has length 2, gets "==", and decodes to the byte 0x61. "YWI"
        /// has length 3, gets "=", and decodes to "ab". A length with remainder 0 needs no padding.
        /// Remainder 1 is not a valid length, gets no padding, and FromBase64String throws
        /// FormatException.
        /// </summary>
        public byte[] DecodeBase64Url(string base64UrlString)
        {
            var base64String = base64UrlString.Replace('_', '/').Replace('-', '+');

            switch (base64UrlString.Length % 4)
            {
                case 2:
                    base64String += "==";
                    break;

                case 3:
                    base64String += "=";
                    break;
            }
            return Convert.FromBase64String(base64String);
        }
    }
}
