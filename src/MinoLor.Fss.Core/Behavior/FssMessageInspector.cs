/*
 * Signs and encrypts each outgoing WCF client request, then decrypts and optionally verifies each
 * reply. Both hooks share static state: CallerContext supplies settings, the desktop flag and
 * optional pre-signed XML, and MessageContext receives the plain request and response XML.
 * BeforeSendRequest must run first because it may rewrite CertNum, which AfterReceiveReply later
 * uses for decryption. The context is cleared after a successful reply or on any failure, so a
 * sent request leaves it in place until the reply arrives.
 */
using System;
using System.Xml;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Core.Tools;
using MinoLor.Fss.Dto.Models;
using MinoLor.Fss.Dto.InternalModels;

namespace MinoLor.Fss.Core.Behavior
{
    /// <summary>
    /// Перехватчик запроса/ответа
    /// </summary>
    internal class FssMessageInspector : IClientMessageInspector
    {
        /// <summary>
        /// Перехват ответа
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(reply.ToString());
                // Uses the same CertNum that signing used. On desktop, that is the serial number
                // written in BeforeSendRequest.
                doc = SecurityTools.Decrypt(new XmlToDecrypt()
                {
                    DecryptCertNum = CallerContext.Settings.CertNum,
                    XmlString = doc.OuterXml
                });
                // Stored before the signature check, so it is recorded even when validation later
                // fails.
                MessageContext.ResponseXml = doc.OuterXml;              

                // Only the Body's inner markup is kept, and LoadXml needs a single root, so the
                // body must hold exactly one element.
                string bodySignedContent = doc.GetElementsByTagName("Body",
                    "http://schemas.xmlsoap.org/soap/envelope/")[0].InnerXml;
                XmlDocument signedSOAPRequest = new XmlDocument()
                {
                    PreserveWhitespace = true
                };
                signedSOAPRequest.LoadXml(bodySignedContent);

                if (CallerContext.Settings.UseValidation)
                {
                    // Runs on the whole decrypted envelope, not on the extracted body, and only
                    // when UseValidation is set.
                    SecurityTools.VerifySmevRequestSignature(doc);
                }
                   
                XmlNodeReader nodeReader = new XmlNodeReader(signedSOAPRequest);
                // The reply is replaced by a message read from the body-only document and keeps
                // the original message version.
                reply = Message.CreateMessage(nodeReader, int.MaxValue, reply.Version);
                CallerContext.ClearCallerContext();
                
            }
            catch (Exception ex)
            {
                CallerContext.ClearCallerContext();
                // Only the inner message text is carried into the new exception.
                throw new Exception(string.Format("Ошибка при получении ответа из ФСС : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Перехват запроса
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            try
            {
                // Settings must be filled in before the proxy is called.
                if (CallerContext.Settings == null)
                {
                    throw new Exception("Некорректно сформированы параметры для взаимодействия с ФСС");
                }
                
                X509Certificate2 cert = CertTools.GetCertificate(CallerContext.Settings.CertNum,
                    CallerContext.IsDesktop);
                if (cert == null)
                {
                    throw new Exception(string.Format("Не найден сертификат подписи ЛПУ: '{0}'",
                        CallerContext.Settings.CertNum));
                }

                if(CallerContext.IsDesktop)
                {
                    // Overwrites CertNum with the found certificate's serial number, so signing
                    // and the later reply decryption use it.
                    CallerContext.Settings.CertNum = cert.SerialNumber;
                }

                XmlDocument docWithSignature = new XmlDocument();                

                SignAttributes signAttrs = new SignAttributes()
                {
                    CertNum = CallerContext.Settings.CertNum,
                    IsSysStore = CallerContext.IsDesktop
                };

                string ogrn;
                // Without pre-signed XML, the serialized request is signed under Reference "OGRN_"
                // plus the ogrn. For example, ogrn 123 gives "OGRN_123". Otherwise the pre-signed
                // XML replaces the request entirely and uses "ELN_" plus lnCode.
                if (string.IsNullOrEmpty(CallerContext.SignedXml))
                {
                    docWithSignature.LoadXml(request.ToString());
                    // Index 0 of an empty node list is null, so a missing ogrn element throws here
                    // and lands in the catch.
                    ogrn = docWithSignature.GetElementsByTagName("ogrn")[0].InnerText;
                    signAttrs.Reference = "OGRN_" + ogrn;
                    SecurityTools.CreateSignedXml(ref docWithSignature, ogrn);         
                }
                else
                {
                    docWithSignature.LoadXml(CallerContext.SignedXml);
                    ogrn = docWithSignature.GetElementsByTagName("ogrn")[0].InnerText;
                    var lncode = docWithSignature.GetElementsByTagName("lnCode")[0].InnerText;
                    signAttrs.Reference = "ELN_" + lncode;  
                }
                signAttrs.Actor = string.Format("http://eln.fss.ru/actor/mo/{0}", ogrn);
                SecurityTools.SignXml(ref docWithSignature, signAttrs);

                // The Action node is removed after signing.
                XmlNode node = docWithSignature.GetElementsByTagName("Action")[0];
                if (node != null)
                {
                    node.ParentNode?.RemoveChild(node);
                }
                   

                var element = docWithSignature.GetElementsByTagName("Header",
                    "http://schemas.xmlsoap.org/soap/envelope/")[0] as XmlElement;
                if (element == null)
                {
                    throw new Exception("Не найден элемент Header в сообщении");
                }                   

                // Appends the DER certificate as base64 text after signing, so the certificate is
                // not covered by the signature.
                element.InnerXml = element.InnerXml + @"<X509Certificate xmlns=""http://www.w3.org/2000/09/xmldsig#"">" + Convert.ToBase64String(cert.Export(X509ContentType.Cert)) + @"</X509Certificate>";

                // Records the signed request before encryption.
                MessageContext.RequestXml = docWithSignature.OuterXml;

                docWithSignature = SecurityTools.EncryptXmlFile(docWithSignature, CallerContext.Settings.CertEncryptNum);

                XmlNodeReader nodeReader = new XmlNodeReader(docWithSignature);
                request = Message.CreateMessage(nodeReader, int.MaxValue, request.Version);
            }
            catch (Exception e)
            {
                // Clearing here means a failed request leaves no context for the next call.
                CallerContext.ClearCallerContext();
                throw new Exception("Ошибка формирования запроса в ФСС: " + e.Message);
            }
            // Returns no correlation state, so AfterReceiveReply receives null.
            return null;
        }
    }
}
