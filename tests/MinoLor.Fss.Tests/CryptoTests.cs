/*
 * Tests the service's crypto routes over HTTP. The routes covered are detached signatures, JWS,
 * XML signing for an actor, SMEV XML signing, the SMEV transform itself and XML encryption. Each
 * test posts to api/Crypto or api/NotWork through Api.Post, then reads the answer with Api.Data or
 * the error text with Api.Errors. The Soap constant is shared: it is the document signed by
 * reference and the plaintext that is encrypted. CheckSmev verifies SMEV signatures locally, and
 * SmevTransformNormalizesPrefixesOrderAndEmptyElements runs XmlDsigSmevTransform in-process, so
 * those two checks do not depend on the service's own verifier.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using GostCryptography.Base;
using GostCryptography.Xml;
using MinoLor.Fss.Core.Crypto.Transform;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinoLor.Fss.Tests
{
    /// <summary>
    /// Криптографические помощники сервиса: CMS, подписи, XML-подписи, шифрование, JWS
    /// </summary>
    public class CryptoTests
    {
        /// <summary>
        /// The Body carries wsu:Id "body-1", which the signing tests use as the reference target.
        /// The texts "один" and "два" are what the tamper, encryption and decryption checks look
        /// for.
        /// </summary>
        private const string Soap = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
            "xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" " +
            "xmlns:wsu=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd\">" +
            "<soapenv:Header></soapenv:Header><soapenv:Body wsu:Id=\"body-1\"><request xmlns=\"urn:test\"><ogrn>1027700000017</ogrn>" +
            "<item>один</item><item>два</item></request></soapenv:Body></soapenv:Envelope>";

        /// <summary>
        /// The crypto routes take messages as base64 text, so UTF-8 bytes are encoded here and
        /// Cyrillic messages reach the service byte for byte.
        /// </summary>
        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void DetachedSignatureVerifiesOnlyForItsMessage()
        {
            // The certificate is chosen by the numCert query parameter, and the body is the base64
            // message. The answer data is the detached signature as a string.
            string signature = (string)Api.Data(Api.Post("api/Crypto/DetachedSign?numCert=" + Api.Doctor, Base64("сообщение 1")));
            var check = new { Message = Base64("сообщение 1"), Signature = signature, Signer = new { Snils = "11223344595" } };
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/VerifyDetachedSignature", check)));

            // The same signature over a different message is passed to Api.Errors. No Signer is
            // given here, so only the content mismatch is exercised.
            Api.Errors(Api.Post("api/Crypto/VerifyDetachedSignature", new { Message = Base64("сообщение 2"), Signature = signature }));
            Assert.Contains("СНИЛС", Api.Errors(Api.Post("api/Crypto/VerifyDetachedSignature",
                new { Message = Base64("сообщение 1"), Signature = signature, Signer = new { Snils = "11223344696" } })));

            // This NotWork route is called without numCert, and the signature is then checked
            // against Api.Ogrn and an INN. The test therefore expects this signature to come from
            // the organisation's certificate.
            string byLpu = (string)Api.Data(Api.Post("api/NotWork/DetachedSign", Base64("сообщение 3")));
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/VerifyDetachedSignature",
                new { Message = Base64("сообщение 3"), Signature = byLpu, Signer = new { Ogrn = Api.Ogrn, Inn = "007700000017" } })));
        }

        [Fact]
        public void JwsIsCreatedAndVerifiedAndItsRawSignatureChecks()
        {
            // A compact JWS has three dot-separated parts: header, payload and signature, each
            // base64url without padding.
            string jws = (string)Api.Data(Api.Post("api/Crypto/Jws?numCert=" + Api.Lpu, "{\"ln\":\"900000000001\"}"));
            string[] parts = jws.Split('.');
            var header = JObject.Parse(Encoding.UTF8.GetString(Decode(parts[0])));
            Assert.Equal("GOST3410-2012-256", (string)header["alg"]);
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/VerifyJws", jws)));

            // Only the payload is replaced, while the original header and signature are kept. The
            // service must therefore reject the result with "Подпись не верна".
            string changed = parts[0] + "." + Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"ln\":\"900000000002\"}")).TrimEnd('=') + "." + parts[2];
            Assert.Contains("Подпись не верна", Api.Errors(Api.Post("api/Crypto/VerifyJws", changed)));

            // The JWS signing input is the ASCII text "header.payload". The signature is converted
            // from base64url to standard base64, and the certificate is read from the header's x5c
            // field as a string, so the service can check the raw signature without JWS parsing.
            var raw = new
            {
                Message = Convert.ToBase64String(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])),
                Signature = Convert.ToBase64String(Decode(parts[2])),
                Certificate = (string)header["x5c"],
                IgnoreCertificate = true,
                Signer = new { Ogrn = Api.Ogrn }
            };
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/VerifySignature", raw)));
            // The same valid signature with a different OGRN must fail, with an error naming ОГРН.
            Assert.Contains("ОГРН", Api.Errors(Api.Post("api/Crypto/VerifySignature",
                new { raw.Message, raw.Signature, raw.Certificate, raw.IgnoreCertificate, Signer = new { Ogrn = "1027700000099" } })));
            // без флага IgnoreCertificate проверяется доверие к сертификату: тестовый самоподписанный не доверенный
            Api.Errors(Api.Post("api/Crypto/VerifySignature", new { raw.Message, raw.Signature, raw.Certificate }));
            // An empty body to the Jws route is expected to produce an error containing "не
            // заполнено".
            Assert.Contains("не заполнено", Api.Errors(Api.Post("api/Crypto/Jws", "")));
        }

        /// <summary>
        /// Converts base64url to bytes by mapping '-' to '+' and '_' to '/', then padding with '='.
        /// For example, length 22 gives 22 % 4 = 2 and (4 - 2) % 4 = 2 padding characters, while
        /// length 24 gives (4 - 0) % 4 = 0. A length with remainder 1 is not valid base64, and
        /// FromBase64String throws.
        /// </summary>
        private static byte[] Decode(string base64Url)
        {
            string s = base64Url.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
        }

        [Fact]
        public void FormedXmlIsSignedForAnActorAndItsSignatureChecks()
        {
            // The actor URI is built from Api.Ogrn, and Reference "body-1" matches the wsu:Id on
            // the Soap Body.
            var sign = new { XmlString = Soap, Attributes = new { CertNum = Api.Lpu, Actor = "http://eln.fss.ru/actor/mo/" + Api.Ogrn, Reference = "body-1" } };
            string signed = (string)Api.Data(Api.Post("api/Crypto/SignFormedXml", sign));
            // The signed XML is expected to name the GOST R 34.10-2012 / 34.11-2012 256-bit
            // algorithm URI.
            Assert.Contains("gostr34102012-gostr34112012-256", signed);
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/CheckSignature", signed)));
            Assert.True((bool)Api.Data(Api.Post("api/NotWork/CheckSignature", signed)));
            // Signing is repeated with an explicit CertPass and the same actor and reference. The
            // result must verify just like the first signature.
            var withPass = new { XmlString = Soap, Attributes = new { CertNum = Api.Lpu, CertPass = "12345678", sign.Attributes.Actor, sign.Attributes.Reference } };
            Assert.True((bool)Api.Data(Api.Post("api/Crypto/CheckSignature", (string)Api.Data(Api.Post("api/Crypto/SignFormedXml", withPass)))));

            // Changing "два" to "три" after signing alters the referenced Body, so the check must
            // report "Некорректная подпись".
            Assert.Contains("Некорректная подпись", Api.Errors(Api.Post("api/Crypto/CheckSignature", signed.Replace("два", "три"))));
            Api.Errors(Api.Post("api/Crypto/CheckSignature", Soap));
            // An empty XmlString on the NotWork route is expected to fail with "нет данных".
            Assert.Contains("нет данных", Api.Errors(Api.Post("api/NotWork/SignFormedXml", new { XmlString = "", sign.Attributes })));
        }

        [Fact]
        public void SmevXmlIsSignedThroughTheSmevTransform()
        {
            // The signed element uses a plain Id attribute and holds a newline, a default
            // namespace, a prefixed attribute and an empty element. The SMEV transform's
            // normalisation is therefore exercised on real content.
            string request = "<ns0:SendRequestRequest xmlns:ns0=\"urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2\">" +
                "<ns0:SenderProvidedRequestData Id=\"SIGNED_BY_CONSUMER\">\n  <ns0:MessageID>1</ns0:MessageID>" +
                "<b:Query xmlns:b=\"urn://example/basic\" xmlns=\"urn://example/default\" b:kind=\"x\"><Snils>11223344595</Snils><Empty/></b:Query>" +
                "</ns0:SenderProvidedRequestData></ns0:SendRequestRequest>";
            var attributes = new { CertNum = Api.Lpu, Reference = "SIGNED_BY_CONSUMER", ParentSignBlockNodeName = "SendRequestRequest", SignBlockNodeName = "CallerInformationSystemSignature" };
            string signed = (string)Api.Data(Api.Post("api/Crypto/SignSmevXml", new { XmlString = request, Attributes = attributes }));

            // PreserveWhitespace keeps the returned text as it came back, so the local check runs
            // on the document the service produced rather than on a reformatted copy.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(signed);
            Assert.Equal("CallerInformationSystemSignature", doc.DocumentElement.LastChild.LocalName);
            Assert.True(CheckSmev(doc));
            // Editing the Snils after signing must make CheckSmev return false. This shows that
            // the signed element covers that content.
            doc.GetElementsByTagName("Snils")[0].InnerText = "11223344696";
            Assert.False(CheckSmev(doc));

            // A whitespace-only ParentSignBlockNodeName is rejected with an error naming that
            // field.
            var noParent = new { CertNum = Api.Lpu, Reference = "SIGNED_BY_CONSUMER", ParentSignBlockNodeName = " ", SignBlockNodeName = "Signature" };
            Assert.Contains("ParentSignBlockNodeName", Api.Errors(Api.Post("api/Crypto/SignSmevXml", new { XmlString = request, Attributes = noParent })));
        }

        /// <summary>
        /// Registers XmlDsigSmevTransform under the SMEV transform URI and adds that URI to the
        /// methods SignedXml accepts. It routes ID lookups through SecurityTools.GetSmevIdElement,
        /// then loads the first ds:Signature. Finally, it verifies only against the public key of
        /// the first embedded ds:X509Certificate, with no chain or trust check. Registration must
        /// come before CheckSignature, because the transform is created from the URI during
        /// verification.
        /// </summary>
        private static bool CheckSmev(XmlDocument doc)
        {
            CryptoConfig.AddAlgorithm(typeof(XmlDsigSmevTransform), "urn://smev-gov-ru/xmldsig/transform");
            var signedXml = new GostSignedXml(doc) { GetIdElementHandler = MinoLor.Fss.Core.Crypto.SecurityTools.GetSmevIdElement };
            signedXml.SafeCanonicalizationMethods.Add("urn://smev-gov-ru/xmldsig/transform");
            signedXml.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            var certificate = new X509Certificate2(Convert.FromBase64String(doc.GetElementsByTagName("X509Certificate", SignedXml.XmlDsigNamespaceUrl)[0].InnerText));
            return signedXml.CheckSignature(certificate.GetPublicKeyAlgorithm());
        }

        [Fact]
        public void SmevTransformNormalizesPrefixesOrderAndEmptyElements()
        {
            // The input has an XML declaration, a processing instruction, an unused prefix, a
            // default namespace, attributes in mixed order, whitespace between elements, escaped
            // characters and a self-closing element.
            string input = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<?pi data?>\n<a:Root xmlns:a=\"urn:a\" xmlns:b=\"urn:b\" xmlns=\"urn:d\" xmlns:unused=\"urn:u\" z=\"1\" b:y=\"2\" a:x=\"3\" Id=\"ID1\">\n" +
                "  <Item>x &amp; y &lt; z</Item>\n  <b:Empty/>\n  <b:Two b:q=\"&quot;\"> t </b:Two>\n</a:Root>";
            var transform = new XmlDsigSmevTransform();
            transform.LoadInput(new MemoryStream(Encoding.UTF8.GetBytes(input)));
            string output = new StreamReader((Stream)transform.GetOutput(typeof(Stream)), Encoding.UTF8).ReadToEnd();
            // Expected output: the declaration and processing instruction are dropped, and
            // prefixes are renamed ns1, ns2, ns3 in order of first use. urn:b is declared on Root
            // because b:y needs it, while urn:d is first declared on Item, and urn:u disappears.
            // Qualified attributes come first by namespace, then unqualified ones by name (Id
            // before z). Whitespace-only text is removed but " t " is kept. Empty elements are
            // written as start and end tags, and &amp;, &lt; and &quot; stay escaped.
            Assert.Equal("<ns1:Root xmlns:ns1=\"urn:a\" xmlns:ns2=\"urn:b\" ns1:x=\"3\" ns2:y=\"2\" Id=\"ID1\" z=\"1\">" +
                "<ns3:Item xmlns:ns3=\"urn:d\">x &amp; y &lt; z</ns3:Item><ns2:Empty></ns2:Empty><ns2:Two ns2:q=\"&quot;\"> t </ns2:Two></ns1:Root>", output);
        }

        [Fact]
        public void XmlEncryptedToACertificateDecryptsWithItsKey()
        {
            var encrypt = new { XmlString = Soap, EncryptCertNum = Api.Lpu, DecryptCertNum = Api.Lpu };
            string encrypted = (string)Api.Data(Api.Post("api/Crypto/EncryptXml", encrypt));
            // The plaintext item text must be gone from the output, and the algorithm URIs are
            // expected to contain "gost2001".
            Assert.DoesNotContain("один", encrypted);
            Assert.Contains("gost2001", encrypted);

            string decrypted = (string)Api.Data(Api.Post("api/Crypto/DecryptXml", new { XmlString = encrypted, DecryptCertNum = Api.Lpu }));
            Assert.Contains("<item>один</item><item>два</item>", decrypted);

            // Decrypting with the Api.Doctor certificate instead of the recipient's is passed to
            // Api.Errors.
            Api.Errors(Api.Post("api/Crypto/DecryptXml", new { XmlString = encrypted, DecryptCertNum = Api.Doctor }));
            // "<a/>" has no SOAP Header, and the encrypt route's error is expected to mention
            // Header.
            Assert.Contains("Header", Api.Errors(Api.Post("api/Crypto/EncryptXml", new { XmlString = "<a/>", EncryptCertNum = Api.Lpu, DecryptCertNum = Api.Lpu })));
        }
    }
}
