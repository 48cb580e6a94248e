/*
 * Provides signing, signature checking, encryption and decryption for SOAP/XML messages and JSON
 * payloads, using the GOST algorithms from GostCryptography. For XML signing, CreateSignedXml
 * declares the wsse and wsu prefixes and puts a wsu:Id on the SOAP Body. SignXml, called directly
 * or through SignFormedXml, then builds a GostSignedXml over the element named by the attributes.
 * It places the result either in a named block or in a WS-Security header through SetSecurityTag.
 * EncryptXmlFile and EncryptXml nest a signed envelope in a new SOAP envelope and replace it with
 * EncryptedData, and Decrypt reverses this with a local certificate. Detached CMS signatures, raw
 * hash signatures and JWS strings share certificate lookup through CertTools and the numCertLPU
 * and numCertUL settings, which also feed the static AuthCert and SigningCert fields.
 */
using System;
using System.Configuration;
using System.IdentityModel.Selectors;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using GostCryptography.Base;
using GostCryptography.Gost_R3410;
using GostCryptography.Pkcs;
using GostCryptography.Xml;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using MinoLor.Fss.Core.Tools;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.InternalModels;
using MinoLor.Fss.Dto.Models;
using MinoLor.Fss.Dto.Models.Fss2;
using MinoLor.Fss.Dto.Models.Jws;
using MinoLor.Fss.Core.Crypto.Transform;

namespace MinoLor.Fss.Core.Crypto
{
	/// <summary>
	/// Класс реализует вспомогательные методы работы с XML/ЭЦП
	/// </summary>
	public static class SecurityTools
	{
		/* Namespaces */
		public const string xmlns_soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
		/// <summary>
		/// xmlns_soapenv and xmlns_ds serve the namespaced lookups below. The private wsse and wsu
		/// strings hold the same text as the public WSSecurity constants.
		/// </summary>
		private const string xmlns_wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		private const string xmlns_wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		private const string xmlns_ds = "http://www.w3.org/2000/09/xmldsig#";

		// Строки для манипуляций с обработкой действий WS-Security
		public const string WSSecurityWSSENamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		/// <summary>
		/// The namespace of every wsu:Id this class sets or searches: the Body Id in
		/// CreateSignedXml and SetSecurityTag, the BinarySecurityToken Id, and the lookup in
		/// GetIdElement.
		/// </summary>
		public const string WSSecurityWSUNamespaceUrl = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

		/// <summary>
		/// Основной сертификат для аутентификации со службой шифрования
		/// </summary>
		public static readonly X509Certificate2 AuthCert = CertTools.GetCertificate(ConfigurationManager.AppSettings["numCertUL"], false);

		/// <summary>
		/// Resolved once, when the type is initialized, from the numCertLPU setting. Decrypt starts
		/// from it, while AuthCert (numCertUL) is the default certificate in EncryptXmlFile.
		/// </summary>
		public static readonly X509Certificate2 SigningCert = CertTools.GetCertificate(ConfigurationManager.AppSettings["numCertLPU"], false);

		/// <summary>
		/// True only when the useValidation setting is exactly "1". Any other value, including a
		/// missing key (null), gives false.
		/// </summary>
		public static bool checkSignature = ConfigurationManager.AppSettings["useValidation"] == "1";

		/// <summary>
		/// Получить обязательные настройки ФСС
		/// </summary>
		/// <param name="settings">
		/// Доп. настройки. 
		/// Если не заданы - берем из реестра.
		/// </param>
		public static FssSettings GetFssSettings(CryptoSettings settings = null)
		{
			// Starts from the application settings: CertNum from numCertLPU, CertEncryptNum from
			// numCertUL, Url from EncryptFSSUrl, and UseValidation true only for "1".
			FssSettings fssSettings = new FssSettings
			{
				CertNum = ConfigurationManager.AppSettings["numCertLPU"],
				UseValidation = ConfigurationManager.AppSettings["useValidation"] == "1",
				CertEncryptNum = ConfigurationManager.AppSettings["numCertUL"],
				Url = ConfigurationManager.AppSettings["EncryptFSSUrl"],
			};

			// String overrides apply only when they are non-empty, so a null or empty field keeps
			// the configured value. For example, CertNum "" keeps numCertLPU, while CertNum "123"
			// replaces it.
			if (settings != null)
			{
				fssSettings.CertNum = string.IsNullOrEmpty(settings.CertNum) ? fssSettings.CertNum : settings.CertNum;
				// A bool has no empty state, so once settings is passed its UseValidation always
				// wins, even false over a configured "1".
				fssSettings.UseValidation = settings.UseValidation;
				fssSettings.CertEncryptNum = string.IsNullOrEmpty(settings.CertEncryptNum) ? fssSettings.CertEncryptNum : settings.CertEncryptNum;
				fssSettings.Url = string.IsNullOrEmpty(settings.Url) ? fssSettings.Url : settings.Url;
			}

			return fssSettings;
		}

		/// <summary>
		/// Создание подписанного Xml документа для передачи в ФСС
		/// Application level signature
		/// </summary>
		/// <param name="document">Xml-документ для подписи</param>
		public static void CreateSignedXml(ref XmlDocument document, string ogrn)
		{
			// The envelope must be the document's first child node. A leading XML declaration or
			// comment makes FirstChild a non-element, so the cast yields null and the exception
			// below is thrown.
			XmlElement elementEnv = document.FirstChild as XmlElement;
			// Body and Header are looked up by qualified name, so they are found only when written
			// with the s: prefix. The first match of each is used.
			XmlElement elementBody = document.GetElementsByTagName("s:Body")[0] as XmlElement;
			XmlElement elementHead = document.GetElementsByTagName("s:Header")[0] as XmlElement;
			if (elementEnv == null || elementBody == null || elementHead == null)
			{
				throw new Exception("Некорректно сформированный запрос к сервису ФСС: Теги s:Envelope, s:Body, s:Header");
			}

			/* Указываем в теге Envelope пространства имен для дальнейшего использования */
			XmlAttribute xmlnsWsse = document.CreateAttribute("xmlns:wsse");
			// Declares the wsse and wsu prefixes on the envelope. The wsu Id set below and the
			// wsse markup that SetSecurityTag appends as text are written with these prefixes.
			xmlnsWsse.Value = SecurityTools.WSSecurityWSSENamespaceUrl;
			elementEnv.SetAttributeNode(xmlnsWsse);
			XmlAttribute xmlnsWsu = document.CreateAttribute("xmlns:wsu");
			xmlnsWsu.Value = SecurityTools.WSSecurityWSUNamespaceUrl;
			elementEnv.SetAttributeNode(xmlnsWsu);

			// A null or empty ogrn ends in the exception in the else branch. The namespace
			// declarations above have already been added to document by then.
			if (!string.IsNullOrEmpty(ogrn))
			{
				/* В теге Body указываем атрибут Id, для дальнейшего подписания этого места документа */
				switch (elementBody.FirstChild.LocalName)
				{
					// Only the first child node of Body decides. If whitespace precedes the
					// request element, FirstChild is a text node with LocalName "#text" and falls
					// into the default branch. prParseFilelnlpu is accepted without getting an Id.
					case "prParseFilelnlpu":
						break;
					case "getNewLNNum":
					case "getNewLNNumRangeRequest":
					case "getLNData":
					case "getLNDataRequest":
					case "disableLn":
					case "disableLnRequest":
					case "getExistingLNNumRange":
					case "getLNListBySnils":
					case "getLNListBySnilsRequest":
						// Sets on Body a wsu:Id equal to OGRN_ plus ogrn; for example, ogrn
						// "1027700000000" gives "OGRN_1027700000000". SetSecurityTag keeps an
						// existing wsu:Id, and a SignXml reference can name this value.
						elementBody.SetAttribute("Id", SecurityTools.WSSecurityWSUNamespaceUrl,
							String.Format("OGRN_{0}", ogrn));
						break;
					default:
						// Выбрасываем исключение, если метод не обрабатывается
						// Иначе в Body туда попадет непокрытый Id атрибутом контент, а это неверно
						throw new Exception(String.Format("Вызов неизвестного/нереализованного метода сервиса ФСС: {0}",
							elementBody.FirstChild.LocalName));
				}
			}
			else
			{
				throw new Exception("Неправильно заполнен xml (не найден тег ogrn)");
			}

		}

		/// <summary>
		/// Подписать сформированный xml
		/// </summary>
		/// <typeparam name="SignAttrBaseType">Тип атрибутов подписи</typeparam>
		/// <param name="fxs">Сформированный xml для подписи и аттрибуты подписи</param>
		/// <returns>Подписанный Xml</returns>
		public static OperationResult<string> SignFormedXml<SignAttrBaseType>(FormedXmlSign<SignAttrBaseType> fxs)
			where SignAttrBaseType : BaseSignAttributes
		{
			try
			{
				// Input is checked before any parsing. An empty XmlString or null Attributes ends
				// up as an Error result through the catch below, not as an exception to the
				// caller.
				if (String.IsNullOrEmpty(fxs.XmlString))
				{
					throw new Exception("Ошибка при построении Xml: нет данных для подписи");
				}
				if (fxs.Attributes == null)
				{
					throw new Exception("Ошибка при построении Xml: не заданы аттрибуты подписи");
				}

				// The as-cast succeeds only when the type argument is exactly SignSmevAttributes,
				// because generic class types are not variant. In that case both block names must
				// be non-blank (null, empty or spaces only are rejected), because SignXml uses
				// them to place the signature.
				FormedXmlSign<SignSmevAttributes> fxmlsignSmev = fxs as FormedXmlSign<SignSmevAttributes>;

				if (fxmlsignSmev != null)
				{
					if (string.IsNullOrEmpty(fxmlsignSmev.Attributes.ParentSignBlockNodeName?.Trim()))
					{
						throw new Exception("Не указан атрибут ParentSignBlockNodeName");
					}

					if (string.IsNullOrEmpty(fxmlsignSmev.Attributes.SignBlockNodeName?.Trim()))
					{
						throw new Exception("Не указан атрибут SignBlockNodeName");
					}
				}

				// PreserveWhitespace keeps whitespace nodes as they were loaded. The
				// canonicalized, signed content and the returned InnerXml therefore keep the
				// input's layout.
				XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
				doc.LoadXml(fxs.XmlString);

				// SignXml changes doc in place through ref. Its exceptions, which already carry a
				// prefix, become an Error result here with a further prefix.
				SignXml<SignAttrBaseType>(ref doc, fxs.Attributes);

				return OperationResult<string>.Success(doc.InnerXml);
			}
			catch (Exception e)
			{
				return OperationResult<string>.Error("Ошибка сервиса формирования ЭП: " + e.Message, null);
			}
		}

		/// <summary>
		/// Создание общего для документа элемента Security в SOAP-конверте,
		/// добавление в него подписи текущего актора
		/// </summary>
		/// <param name="xdoc">Xml-документ для подписи</param>
		/// <param name="signedXmlElement">Элемент с подписью в тегах Signature и SignedInfo</param>
		/// <param name="actor">Актор документа</param>
		/// <param name="cert">Сертификат подписи</param>
		private static void SetSecurityTag(XmlDocument xdoc, string actor, X509Certificate2 cert,
			XmlElement signedXmlElement)
		{
			// Предварительное подготовительное формирование Xml-Блока Security
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xdoc.NameTable);
			xmlNamespaceManager.AddNamespace("soapenv", xmlns_soapenv);
			// Searches the whole document for nodes whose soapenv:actor equals actor. No match
			// leads to creating a block, one match is used, and several matches throw below.
			XmlNodeList xnlSecurity =
				xdoc.SelectNodes("//node()[@soapenv:actor='" + actor + "']", xmlNamespaceManager);

			// Блок Security, ассоциированный с актором actor отсутствует
			if (xnlSecurity == null || xnlSecurity.Count == 0)
			{
				XmlElement elementHeader = xdoc.GetElementsByTagName("Header", xmlns_soapenv)[0] as XmlElement;
				XmlElement elementEnv = xdoc.FirstChild as XmlElement;
				XmlElement elementBody = xdoc.GetElementsByTagName("Body", xmlns_soapenv)[0] as XmlElement;
				// A Body without a wsu:Id gets "id-1". An Id that is already set, such as OGRN_...
				// from CreateSignedXml, is kept.
				if (elementBody != null &&
					!elementBody.HasAttribute("Id", SecurityTools.WSSecurityWSUNamespaceUrl))
				{
					//Устанавливаем родительский атрибут Id для участка, который будет подписан
					elementBody.SetAttribute("Id", WSSecurityWSUNamespaceUrl, "id-1");
				}

				// Header is looked up in the SOAP 1.1 namespace. When it is absent, a new s:Header
				// is inserted directly before Body, which needs both the first child element and
				// Body to exist.
				if (elementHeader == null)
				{
					// Формируем обязательный Header-тег
					elementHeader = xdoc.CreateElement("s:Header", xmlns_soapenv);
					//добавляем тег перед телом запроса
					if (elementEnv != null && elementBody != null)
					{
						elementEnv.InsertBefore(elementHeader, elementBody);
					}
					else
					{
						throw new Exception("Ошибка формирования xml. Не удалось добавить тег <head>");
					}
				}

				// Создаем десериализованный блок security и запихиваем в тег head
				XmlDocument xmltemp = new XmlDocument();
				// The Security element is parsed from a template in a separate document, so its
				// wsse prefix and soapenv:actor attribute get their namespaces. It is then
				// imported and placed first in Header.
				xmltemp.LoadXml(String.Format(@"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/"" 
					xmlns:wsse=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"" 
					xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" 
					xmlns:wsu=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd"">
					<soapenv:Header>
						<wsse:Security soapenv:actor=""{0}""></wsse:Security>
					</soapenv:Header></soapenv:Envelope>", actor));
				XmlNode elementSecurity = xmltemp.GetElementsByTagName("wsse:Security")[0];

				elementHeader.PrependChild(xdoc.ImportNode(elementSecurity, true));

				// Runs the same query again, so the code below handles the new block exactly like
				// one that already existed.
				xnlSecurity = xdoc.SelectNodes("//node()[@soapenv:actor='" + actor + "']", xmlNamespaceManager);
			}

			if (xnlSecurity != null)
			{
				// Exactly one Security block per actor is allowed; several matches throw in the
				// else branch.
				if (xnlSecurity.Count == 1)
				{
					XmlNode elementSecurity = xnlSecurity[0];
					// The token Id is "X509-" plus the certificate serial number, so one
					// certificate is written to the block only once. For example, serial 01AB
					// gives X509-01AB, and the KeyInfo below refers to #X509-01AB.
					string idCert = "X509-" + cert.SerialNumber;

					XmlDocument xdDoc = new XmlDocument();
					// The search runs on a copy of the Security block parsed into its own
					// document, so it sees only tokens inside this block.
					xdDoc.LoadXml(elementSecurity.OuterXml);

					xmlNamespaceManager.AddNamespace("wsu", WSSecurityWSUNamespaceUrl);


					XmlNodeList xnlSecurityCert =
						xdDoc.SelectNodes("//node()[@wsu:Id='" + idCert + "']", xmlNamespaceManager);

					// The certificate's DER bytes go, base64-encoded, into a BinarySecurityToken
					// appended as text. Assigning InnerXml parses the block's whole content again.
					if (xnlSecurityCert == null || xnlSecurityCert.Count == 0)
					{
						// Не добавляем сертификат, если он уже добавлен в security-тег
						elementSecurity.InnerXml +=
							"<wsse:BinarySecurityToken EncodingType=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary\" " +
							"ValueType=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3\" " +
							"wsu:Id=\"" + idCert + "\">" + Convert.ToBase64String(cert.RawData) + "</wsse:BinarySecurityToken>";
					}

					//Создаем тег ds:Signature
					string signature = signedXmlElement.InnerXml;

					// The new Signature reuses the inner markup of signedXmlElement and appends a
					// KeyInfo whose SecurityTokenReference points to the token Id above.
					signature += "<KeyInfo>" +
								 "<wsse:SecurityTokenReference>" +
								 "<wsse:Reference URI=\"#" + idCert + "\"" + Environment.NewLine +
								 "ValueType=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3\" />" +
								 "</wsse:SecurityTokenReference>" +
								 "</KeyInfo>";

					// The Signature is written in the XML-DSig default namespace after the token.
					// Each call appends one more Signature to this actor's block.
					elementSecurity.InnerXml += "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">" + signature +
												"</Signature>";
				}
				else throw new Exception("Найдено несколько блоков для хранения ЭЦП подписанта \"" + actor + "\"");
			}
			else throw new Exception("Не найдено блока подписи для подписанта \"" + actor + "\"");
		}

		/// <summary>
		/// Подписать Xml документ
		/// </summary>
		/// <typeparam name="SignAttrBaseType">Тип аттрибута подписи</typeparam>
		/// <param name="doc">Xml документ</param>
		/// <param name="attr">Аттрибуты подписи</param>
		/// <param name="docInfo">Информация о подписанте</param>
		public static void SignXml<SignAttrBaseType>(ref XmlDocument doc, SignAttrBaseType attr, DoctorInfo docInfo = null)
			where SignAttrBaseType : BaseSignAttributes
		{
			try
			{
				// attr.IsSysStore chooses which store CertTools searches. A null result (not found
				// or expired, as the message says) stops signing.
				X509Certificate2 certificate = CertTools.GetCertificate(attr.CertNum, attr.IsSysStore);

				if (certificate == null)
				{
					throw new Exception("Сертификат с номером '" + attr.CertNum + "' не найден либо истек срок годности");
				}

				// When docInfo is given, CertTools.ValidateSign checks the certificate against the
				// signer data before anything is signed.
				if (docInfo != null)
				{
					CertTools.ValidateSign(certificate, docInfo);
				}

				// Parses doc again from its own serialized text, so signing works on a tree
				// rebuilt from the same markup that is later serialized.
				doc.LoadXml(doc.InnerXml);

				//Создаем элемент Reference подписываемой части
				Reference reference = new Reference
				{
					Uri = "#" + attr.Reference,
					DigestMethod = GetDigestMethod(certificate)
				};

				//Создаем экземпляр подписываемой сущности
				GostSignedXml signedXml = null;

				// SMEV attributes use their own Id resolver and transforms. References resolve
				// through a plain Id attribute, and the certificate goes into KeyInfo as X509Data.
				// After exclusive canonicalization, XmlDsigSmevTransform is applied; its URN is
				// added to SafeCanonicalizationMethods so that GostSignedXml accepts it.
				if (attr is SignSmevAttributes)
				{
					signedXml = new GostSignedXml(doc) { GetIdElementHandler = SecurityTools.GetSmevIdElement };
					signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate.RawData));
					signedXml.SafeCanonicalizationMethods.Add("urn://smev-gov-ru/xmldsig/transform");
					reference.AddTransform(new XmlDsigExcC14NTransform());
					reference.AddTransform(new XmlDsigSmevTransform());
				}
				else
				{
					// All other attribute types resolve references through wsu:Id (GetIdElement)
					// and use exclusive canonicalization only. The certificate is attached with
					// SetSigningCertificate.
					signedXml = new GostSignedXml(doc) { GetIdElementHandler = SecurityTools.GetIdElement };
					//Передаем сертификат в поле KeyInfo данного объекта
					signedXml.SetSigningCertificate(certificate);
					//Еще какие-то параметры устанавливаем для подписи
					reference.AddTransform(new XmlDsigExcC14NTransform());
				}

				// The reference URI is "#" plus attr.Reference, resolved by the handler chosen
				// above. For example, Reference "OGRN_1027700000000" targets the Body that
				// CreateSignedXml marked.
				signedXml.AddReference(reference);

				// Задаем используемые алгоритмы
				signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
				// Указывает ссылку на алгоритм подписи
				signedXml.SignedInfo.SignatureMethod = GetSignatureMethod(certificate);

				// The digest and signature method URIs come from the certificate's public key
				// algorithm. The signing key is a new algorithm object bound to the private key
				// container, with attr.CertPass applied when it is set.
				signedXml.SigningKey = GetAlgoritmWithPass(certificate, attr);

				// Вычисление подписи (пароль сертификата, если задан, передан ключу в GetAlgoritmWithPass)
				signedXml.ComputeSignature();

				// GetXml returns the Signature element, which is not yet attached to doc; where it
				// goes depends on the attribute type below.
				XmlElement signatureElement = signedXml.GetXml();

				SignSmevAttributes smevSignAttributes = attr as SignSmevAttributes;

				// Добавить элемент с информацией о подписи в документ (стандарт по СМЭВ)
				if (smevSignAttributes != null)
				{
					// The parent block is looked up first by local name in the message-exchange
					// types namespace, then by qualified name in any namespace. Exactly one match
					// is required; zero or several throw.
					XmlNodeList nodes = doc.GetElementsByTagName(
						smevSignAttributes.ParentSignBlockNodeName, 
						"urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2");
					if (nodes.Count == 0)
					{
						nodes = doc.GetElementsByTagName(smevSignAttributes.ParentSignBlockNodeName);
					}
					if (nodes.Count > 1)
					{
						throw new Exception(string.Format(@"Не удалось явно определить подписываемый элемент ""{0}"" (количество обнаруженных элементов - {1})", smevSignAttributes.ParentSignBlockNodeName, nodes.Count));
					}
					if (nodes.Count == 0)
					{
						throw new Exception(@"Не удалось обнаружить подписываемый элемент """ + smevSignAttributes.ParentSignBlockNodeName + @"""");
					}
					var element = nodes[0] as XmlElement;
					if (element == null)
					{
						throw new Exception(@"""" + smevSignAttributes.ParentSignBlockNodeName + @""" не является XmlElement");

					}
					// The wrapper takes the parent's prefix and namespace. For example, parent
					// ns1:Data with SignBlockNodeName "Sig" gains a new ns1:Sig as its last child,
					// holding the Signature.
					var signBlockNode = doc.CreateElement(element.Prefix, smevSignAttributes.SignBlockNodeName, element.NamespaceURI);
					element.AppendChild(signBlockNode);
					signBlockNode.AppendChild(signatureElement);
				}
				else
				{

					// SignAttributes place the signature in the WS-Security header under
					// signAttributes.Actor.
					SignAttributes signAttributes = attr as SignAttributes;
					if (signAttributes != null)
					{
						// Добавить элемент Security с информацией о подписи в документ (стандарт по ФСС)
						SetSecurityTag(doc, signAttributes.Actor, certificate, signatureElement);
					}
				}
			}
			catch (Exception exc)
			{
				// Each failure is thrown again as a plain Exception with a prefix; only the inner
				// message text is carried over.
				throw new Exception("Формирование блока подписи. " + exc.Message);
			}
		}

		/// <summary>
		/// Получить закрытый ключ с закрытыми параметрами
		/// </summary>
		/// <param name="x509Certificate">Сертификат</param>
		/// <param name="attr">Аттрибуты для подписи</param>
		/// <returns>Закрытый ключ</returns>
		public static GostAsymmetricAlgorithm GetAlgoritmWithPass(X509Certificate2 x509Certificate, BaseSignAttributes attr)
		{
			try
			{
				// The public key algorithm only decides which GOST variant to create. The private
				// key is reached through the CSP parameters of the certificate's container.
				AsymmetricAlgorithm asymmetricAlgorithm = x509Certificate.GetPublicKeyAlgorithm();

				CspParameters privateKeyInfo = x509Certificate.GetPrivateKeyInfo();

				if (privateKeyInfo == null)
				{
					throw new Exception("Не удалось получить закрытый ключ сертификата");
				}

				bool hasPassword = !string.IsNullOrEmpty(attr.CertPass);

				// Если задан пароль или используется Personal-хранилище
				if (hasPassword || !attr.IsSysStore)
				{
					// NoPrompt is set when a password is supplied or when the personal store is
					// used (IsSysStore false), so the provider is asked not to show interactive
					// dialogs.
					privateKeyInfo.Flags = CspProviderFlags.NoPrompt;
				}

				// The algorithm is one of three GOST R 34.10 key types, matched on the runtime
				// type of the public key algorithm. Any other type throws, with its
				// SignatureAlgorithm in the message.
				GostAsymmetricAlgorithm algorithm = null;

				// Создаем алгоритм
				if (asymmetricAlgorithm is Gost_R3410_2001_AsymmetricAlgorithm)
				{
					algorithm = new Gost_R3410_2001_AsymmetricAlgorithm(privateKeyInfo);
				}
				else if (asymmetricAlgorithm is Gost_R3410_2012_256_AsymmetricAlgorithm)
				{
					algorithm = new Gost_R3410_2012_256_AsymmetricAlgorithm(privateKeyInfo);
				}
				else if (asymmetricAlgorithm is Gost_R3410_2012_512_AsymmetricAlgorithm)
				{
					algorithm = new Gost_R3410_2012_512_AsymmetricAlgorithm(privateKeyInfo);
				}
				else
				{
					throw new Exception("Неподдерживаемый алгоритм подписи: " + asymmetricAlgorithm.SignatureAlgorithm);
				}

				if (hasPassword)
				{
					// The password is copied character by character into a SecureString. It is
					// passed to SetContainerPassword, which is found by name among the public
					// methods of the algorithm's runtime type and invoked by reflection.
					SecureString secureString = new SecureString();
					Array.ForEach(attr.CertPass.ToArray(), (ch => secureString.AppendChar(ch)));

					algorithm.GetType().GetMethods()
						.FirstOrDefault(t => t.Name == "SetContainerPassword")
						.Invoke(algorithm, new Object[] { secureString });
				}

				return algorithm;
			}
			catch (Exception exc)
			{
				throw new Exception("Получение алгоритма подписи. " + exc.Message);
			}
		}

		/// <summary>
		/// Получить метод DigestMethod
		/// </summary>
		/// <param name="certificate">Сертификат</param>
		/// <returns>Метод</returns>
		public static string GetDigestMethod(X509Certificate2 certificate)
		{
			// The hash algorithm paired with the key type supplies the DigestMethod URI, and both
			// objects are disposed once the name is read. For a non-GOST key, the cast throws
			// InvalidCastException.
			using (GostAsymmetricAlgorithm crypt = (GostAsymmetricAlgorithm)certificate.GetPublicKeyAlgorithm())
			{
				using (GostHashAlgorithm hash = crypt.CreateHashAlgorithm())
				{
					return hash.AlgorithmName;
				}
			}
		}

		/// <summary>
		/// Получить метод SignatureMethod
		/// </summary>
		/// <param name="certificate">Сертификат</param>
		/// <returns>Метод</returns>
		public static string GetSignatureMethod(X509Certificate2 certificate)
		{
			// Returns the SignatureMethod URI that the key type reports; as above, a non-GOST key
			// fails the cast.
			using (GostAsymmetricAlgorithm crypt = (GostAsymmetricAlgorithm)certificate.GetPublicKeyAlgorithm())
			{
				return crypt.SignatureAlgorithm;
			}
		}

		/// <summary>
		/// Получить Id-элемент
		/// </summary>
		/// <param name="document">XML-документ</param>
		/// <param name="idValue">Id-идентификатор</param>
		/// <returns>XmlElement-элемент</returns>
		public static XmlElement GetIdElement(XmlDocument document, string idValue)
		{
			// Resolves a reference Id only against attributes in the wsu namespace.
			// SelectSingleNode returns the first match in document order, or null when nothing
			// matches.
			XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
			manager.AddNamespace("wsu", WSSecurityWSUNamespaceUrl);
			string xPath =
				$"//*[@wsu:Id='{idValue}']";
			return document.SelectSingleNode(xPath, manager) as XmlElement;
		}

		/// <summary>
		/// Получить Id-элемент (для сообщений СМЭВ)
		/// </summary>
		/// <param name="document">XML-документ</param>
		/// <param name="idValue">Id-идентификатор</param>
		/// <returns>XmlElement-элемент</returns>
		public static XmlElement GetSmevIdElement(XmlDocument document, string idValue)
		{
			// Matches an unqualified Id attribute, so wsu:Id values are not found here. The first
			// match in document order is returned.
			string xPath =
				$"//*[@Id='{idValue}']";
			return document.SelectSingleNode(xPath) as XmlElement;
		}

		/// <summary>
		/// Проверка ЭЦП подписанного через смэв запроса
		/// </summary>
		/// <param name="signedSmevRequest">документ</param>
		public static void VerifySmevRequestSignature(XmlDocument signedSmevRequest)
		{
			try
			{
				// References in SignedInfo are resolved through wsu:Id, and the first ds:Signature
				// element in the document is the one checked.
				GostSignedXml gostSignedXml = new GostSignedXml(signedSmevRequest)
				{
					GetIdElementHandler = SecurityTools.GetIdElement
				};

				var signatureNode = signedSmevRequest.GetElementsByTagName("Signature", xmlns_ds);
				var signedElement = (XmlElement)signatureNode[0];

				gostSignedXml.LoadXml(signedElement);

				// The signer certificate comes from the first wsse:Reference in KeyInfo. A URI
				// such as "#X509-01AB" loses its '#', the element with that wsu:Id is found, and
				// its text is decoded from base64 as a certificate. This matches the layout that
				// SetSecurityTag writes.
				var keyInfoXml = gostSignedXml.KeyInfo.GetXml().GetElementsByTagName("Reference", WSSecurityWSSENamespaceUrl);
				if (keyInfoXml.Count > 0)
				{
					var firstRef = (XmlElement)keyInfoXml[0];
					string reference = firstRef.GetAttribute("URI");
					if (!string.IsNullOrEmpty(reference) && reference[0] == '#')
					{
						XmlElement referencedIdElement = gostSignedXml.GetIdElement(signedSmevRequest,
							reference.Substring(1));
						if (referencedIdElement != null)
						{
							X509Certificate2 authorCertificate =
								new X509Certificate2(Convert.FromBase64String(referencedIdElement.InnerText));
							// A valid signature returns without a value and an invalid one throws.
							// Every path that cannot reach a certificate ends at the format
							// exception below, and all errors are thrown again with a prefix.
							if (gostSignedXml.CheckSignature(authorCertificate.GetPublicKeyAlgorithm()))
							{
								return;
							}
							else
							{
								throw new Exception("Некорректная подпись");
							}
						}
					}
				}

				throw new Exception("Некорректный формат xml-документа");
			}
			catch (Exception e)
			{
				throw new Exception($"Проверка ЭЦП. {e.Message}");
			}
		}

		/// <summary>
		/// Функция шифрует подписанный xml-документ для заданного регламента
		/// </summary>
		/// <param name="document"> Подписанный xml-документ для шифрования </param>
		/// <param name="certEncryptNum">Номер сертификата для шифрования</param>
		/// <returns> Зашифрованный xml-документ </returns>
		public static XmlDocument EncryptXmlFile(XmlDocument document, string certEncryptNum = "")
		{
			try
			{
				X509Certificate2 encryptCertificate = null;
				// An empty certEncryptNum means the class-level AuthCert, read from numCertUL.
				if (!String.IsNullOrEmpty(certEncryptNum))
				{
					encryptCertificate = CertTools.GetCertificate(certEncryptNum, false);
				}
				else
				{
					encryptCertificate = AuthCert;
				}

				if (encryptCertificate == null)
				{
					throw new Exception(@"Не найден сертификат шифрования");
				}

				// The signed document is spliced as text into a new SOAP-ENV Body, so
				// <s:Envelope>…</s:Envelope> ends up as the only child of SOAP-ENV:Body inside
				// SOAP-ENV:Envelope.
				string soapString = @"<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/""><SOAP-ENV:Header></SOAP-ENV:Header><SOAP-ENV:Body>"
					+ document.InnerXml + @"</SOAP-ENV:Body></SOAP-ENV:Envelope>";

				XmlDocument soapdoc = new XmlDocument();
				soapdoc.LoadXml(soapString);

				// The inner envelope is found by qualified name, soapenv:Envelope first and then
				// s:Envelope, so the outer SOAP-ENV wrapper is never picked. Any other prefix ends
				// in the exception below.
				XmlElement envelope = soapdoc.GetElementsByTagName("soapenv:Envelope")[0] as XmlElement;

				if (envelope == null)
				{
					envelope = soapdoc.GetElementsByTagName("s:Envelope")[0] as XmlElement;
				}

				if (envelope != null)
				{
					// The whole inner envelope is encrypted for the certificate and replaced by
					// the EncryptedData element; false means the element itself is replaced, not
					// only its content.
					var encryptedData = new GostEncryptedXml().Encrypt(envelope, encryptCertificate);

					GostEncryptedXml.ReplaceElement(envelope, encryptedData, false);

					// Every occurrence of the text gost2012-256 in the serialized result is
					// replaced by gost2001, and the document is parsed again.
					soapdoc.LoadXml(soapdoc.InnerXml.Replace("gost2012-256", "gost2001"));
				}
				else
				{
					throw new Exception(@"Не найден элемент s:Envelope");
				}

				return soapdoc;
			}
			catch (Exception e)
			{
				throw new Exception($"Шифрование документа. {e.Message}");
			}
		}

		/// <summary>
		/// Функция шифрует подписанный xml-документ для заданного регламента
		/// </summary>
		/// <param name="xmlToEncrypt">Данные для шифрования Xml</param>
		/// <returns> Зашифрованный xml-документ </returns>
		public static XmlDocument EncryptXml(XmlToEncrypt xmlToEncrypt)
		{
			try
			{
				if (string.IsNullOrEmpty(xmlToEncrypt.XmlString))
				{
					throw new Exception(@"Не задано поле Xml-строки");
				}

				// Each certificate can be given as a store number or as base64 DER text, and the
				// number wins when both are set. Having neither, for either certificate, is an
				// error.
				if (string.IsNullOrEmpty(xmlToEncrypt.EncryptCertNum) && string.IsNullOrEmpty(xmlToEncrypt.EncryptCertX509))
				{
					throw new Exception(@"Не заданы поля сертификата шифрования");
				}

				if (string.IsNullOrEmpty(xmlToEncrypt.DecryptCertNum) && string.IsNullOrEmpty(xmlToEncrypt.DecryptCertX509))
				{
					throw new Exception(@"Не заданы поля сертификата дешифрования");
				}


				var soapsmevdoc = new XmlDocument { PreserveWhitespace = true };
				soapsmevdoc.LoadXml(xmlToEncrypt.XmlString);

				X509Certificate2 encryptCertificate;
				if (!string.IsNullOrEmpty(xmlToEncrypt.EncryptCertNum))
				{
					encryptCertificate = CertTools.GetCertificate(xmlToEncrypt.EncryptCertNum, false);
				}
				else
				{
					encryptCertificate = new X509Certificate2(Convert.FromBase64String(xmlToEncrypt.EncryptCertX509));
				}

				if (encryptCertificate == null)
				{
					throw new Exception(@"Не найден сертификат шифрования");
				}


				X509Certificate2 decryptCertificate;
				if (!string.IsNullOrEmpty(xmlToEncrypt.DecryptCertNum))
				{
					decryptCertificate = CertTools.GetCertificate(xmlToEncrypt.DecryptCertNum, false);
				}
				else
				{
					decryptCertificate = new X509Certificate2(Convert.FromBase64String(xmlToEncrypt.DecryptCertX509));
				}

				if (decryptCertificate == null)
				{
					throw new Exception(@"Не найден сертификат дешифрования ответа");
				}

				// Вариант с прекладыванием X509-сертификата в документ
				var xHeader = soapsmevdoc.GetElementsByTagName("Header", xmlns_soapenv)[0] as XmlElement;
				if (xHeader == null)
				{
					throw new Exception(@"Не найден элемент Header в шифруемом сообщении");
				}

				// The decryption certificate's DER bytes go, base64-encoded, into a
				// ds:X509Certificate appended to Header, unless Header already has a direct child
				// of that name. Header itself must be in the SOAP 1.1 namespace.
				XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(soapsmevdoc.NameTable);
				xmlNamespaceManager.AddNamespace("ds", xmlns_ds);

				if (xHeader.SelectSingleNode(@"ds:X509Certificate", xmlNamespaceManager) == null)
				{
					xHeader.InnerXml = xHeader.InnerXml +
									   @"<X509Certificate xmlns=""http://www.w3.org/2000/09/xmldsig#"">" +
									   Convert.ToBase64String(decryptCertificate.Export(X509ContentType.Cert)) +
									   "</X509Certificate>";
				}

				// Вариант с оборачиванием в SOAP
				string soapString = @"<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"">" +
									@"<SOAP-ENV:Header/>" +
									@"<SOAP-ENV:Body>" + soapsmevdoc.InnerXml + @"</SOAP-ENV:Body></SOAP-ENV:Envelope>";

				XmlDocument soapdoc = new XmlDocument { PreserveWhitespace = true };
				soapdoc.LoadXml(soapString);

				// Matches come in document order, so index 0 is the new outer wrapper and index 1
				// is the message's own envelope when it is also in the SOAP 1.1 namespace. Then
				// the inner envelope is encrypted; with only one match, the outer wrapper itself
				// is encrypted.
				var xEnvelopeNodes = soapdoc.GetElementsByTagName("Envelope", xmlns_soapenv);
				if (xEnvelopeNodes.Count > 0)
				{
					XmlElement xEnvelope = null;

					if (xEnvelopeNodes.Count > 1)
					{
						xEnvelope = (XmlElement)xEnvelopeNodes[1];
					}
					else
					{
						xEnvelope = (XmlElement)xEnvelopeNodes[0];
					}

					var encryptedData = new GostEncryptedXml().Encrypt(xEnvelope, encryptCertificate);

					GostEncryptedXml.ReplaceElement(xEnvelope, encryptedData, false);

					// As in EncryptXmlFile, gost2012-256 is replaced by gost2001 throughout the
					// text before the document is parsed again.
					soapdoc.LoadXml(soapdoc.InnerXml.Replace("gost2012-256", "gost2001"));
				}
				else
				{
					throw new Exception(@"Не найден элемент Envelope");
				}

				return soapdoc;
			}
			catch (Exception e)
			{
				throw new Exception("Шифрование документа. " + e.Message);
			}
		}

		/// <summary>
		/// Расшифровать XML
		/// </summary>
		/// <param name="xmlToDecrypt">Данные для дешифровки Xml</param>
		public static XmlDocument Decrypt(XmlToDecrypt xmlToDecrypt)
		{
			try
			{
				if (string.IsNullOrEmpty(xmlToDecrypt.XmlString))
				{
					throw new Exception(@"Попытка дешифрования пустого документа");
				}

				if (string.IsNullOrEmpty(xmlToDecrypt.DecryptCertNum) && string.IsNullOrEmpty(xmlToDecrypt.DecryptCertX509))
				{
					throw new Exception(@"Не заданы поля сертификата дешифрования");
				}

				var doc = new XmlDocument { PreserveWhitespace = true };
				doc.LoadXml(xmlToDecrypt.XmlString);

				// SigningCert (numCertLPU) is the starting value. The check above already requires
				// a number or a base64 certificate, so one of the branches below replaces it.
				X509Certificate2 decryptCertificate = SigningCert;

				if (!string.IsNullOrEmpty(xmlToDecrypt.DecryptCertNum))
				{
					decryptCertificate = CertTools.GetCertificate(xmlToDecrypt.DecryptCertNum, false);
				}
				else if (!String.IsNullOrEmpty(xmlToDecrypt.DecryptCertX509))
				{
					decryptCertificate = new X509Certificate2(Convert.FromBase64String(xmlToDecrypt.DecryptCertX509));
				}

				if (decryptCertificate == null)
				{
					throw new Exception(@"Не найден сертификат дешифрования ответа");
				}

				// The certificate element is looked up by qualified name, with or without the ds:
				// prefix, and only the first match is used.
				XmlNode x509CertificateNode = doc.GetElementsByTagName(@"ds:X509Certificate")[0] ??
						doc.GetElementsByTagName(@"X509Certificate")[0];

				if (x509CertificateNode == null)
				{
					// Without a certificate element, faultstring elements are collected if there
					// are any. Their texts are joined with newlines and thrown as the message; for
					// example, faults "A" and "B" give "A\nB".
					XmlNodeList xFaultstrings = doc.GetElementsByTagName("faultstring");
					if (xFaultstrings.Count > 0)
					{
						string errMessage = string.Empty;
						foreach (XmlNode xFaultstring in xFaultstrings)
						{
							if (!String.IsNullOrEmpty(errMessage))
								errMessage += "\n";
							errMessage += xFaultstring.InnerText;
						}
						throw new Exception(errMessage);
					}

					throw new Exception(@"Не найден тег с данными X509Certificate");
				}

				// The certificate in the message is overwritten with the local decryption
				// certificate. DecryptDocument then replaces the EncryptedData in doc in place,
				// and doc is returned.
				x509CertificateNode.InnerText = Convert.ToBase64String(decryptCertificate.Export(X509ContentType.Cert));

				var encdoc = new GostEncryptedXml(doc);
				encdoc.DecryptDocument();

				return doc;
			}
			catch (Exception e)
			{
				throw new Exception(@"Дешифрование документа. " + e.Message);
			}
		}

		/// <summary>
		/// Отсоединенная ЭЦП по стандарту GOST-R-7034-2013 для XML-документов
		/// </summary>
		/// <param name="b64String">строковое представление документа для трансформации в набор байтов для вычисления подписи</param>
		/// <param name="useSysCrypto">Флаг вычисления подписи с использованием системного хранилища</param>
		/// <returns>Вычисленная подпись в виде набора байтов</returns>
		public static OperationResult<byte[]> DetachedSign(string b64String, string certNum = "", bool useSysCrypto = false)
		{
			try
			{
				// An empty certNum falls back to the numCertLPU setting; useSysCrypto is passed to
				// CertTools as the store flag.
				var tempCertNum = string.IsNullOrEmpty(certNum) ? ConfigurationManager.AppSettings["numCertLPU"] : certNum;

				X509Certificate2 cert = CertTools.GetCertificate(tempCertNum, useSysCrypto);

				if (cert == null)
				{
					return OperationResult<byte[]>.Error("Ошибка сервиса формирования ЭП: Сертификат с номером '" + tempCertNum + "' не найден либо истек срок годности", null);
				}

				// The input is base64 text, and the signature covers the decoded bytes. The true
				// argument makes the CMS detached, so Encode returns the signature structure
				// without the content.
				byte[] fileData = Convert.FromBase64String(b64String);

				var signedCms = new GostSignedCms(new ContentInfo(fileData), true);

				// EndCertOnly embeds only the signer certificate, not its chain.
				var signer = new CmsSigner(cert) { IncludeOption = X509IncludeOption.EndCertOnly };

				// Signing runs on a pool task with five seconds to finish. A timeout throws, and
				// the catch turns that into an Error result.
				if (!Task.Run(() => signedCms.ComputeSignature(signer)).Wait(TimeSpan.FromSeconds(5)))
				{
					throw new Exception("Превышено время ожидания вычисления подписи");
				}

				return OperationResult<byte[]>.Success(signedCms.Encode());
			}
			catch (Exception e)
			{
				return OperationResult<byte[]>.Error($"Формирование отсоединенной ЭП: {e.Message}", null);
			}
		}

		/// <summary>
		/// Создание строки JSON Web Signature по строковому представлению данных строке payload
		/// </summary>
		/// <param name="payload">строковое представление данных</param>
		/// <param name="certNum">номер сертификата для подписи</param>
		/// <param name="isCspProviderNoPrompt">Флаг доступа к закрытому ключу с использованием СПО ViPNet CSP</param>
		public static OperationResult<string> CreateJws(string payload, string certNum = "", bool isCspProviderNoPrompt = false)
		{
			var tempCertNum = string.IsNullOrEmpty(certNum) ? ConfigurationManager.AppSettings["numCertLPU"] : certNum;

			// The store flag passed to CertTools is the inverse of isCspProviderNoPrompt: false
			// searches with true, and true searches with false.
			X509Certificate2 cert = CertTools.GetCertificate(tempCertNum, !isCspProviderNoPrompt);

			if (cert == null)
			{
				return OperationResult<string>.Error("Ошибка сервиса формирования ЭП: Сертификат с номером '" + tempCertNum + "' не найден либо истек срок годности", null);
			}

			return CreateJws(cert, payload, isCspProviderNoPrompt);
		}

		/// <summary>
		/// Создание строки JSON Web Signature по строковому представлению данных строке payload
		/// </summary>
		/// <param name="certificate">сертификат для подписи</param>
		/// <param name="payload">строковое представление данных</param>
		/// <param name="isCspProviderNoPrompt">Флаг доступа к закрытому ключу с использованием СПО ViPNet CSP</param>
		static OperationResult<string> CreateJws(X509Certificate2 certificate, string payload, bool isCspProviderNoPrompt = false)
		{
			// Builds a compact JWS: base64url(header JSON), base64url(payload) and
			// base64url(signature), joined by dots.
			var encodedPayload = Base64UrlEncoder.Encode(EncodeToUtf8(payload));

			JwsHeader header = new JwsHeader();

			// The alg name is chosen by the public key OID. The switch has no default, so for any
			// other OID alg is not assigned.
			switch (certificate.PublicKey.Oid.Value)
			{
				case "1.2.643.2.2.19":
					{
						header.alg = "GOST3410-2001";
					}
					break;
				case "1.2.643.7.1.1.1.1":
					{
						header.alg = "GOST3410-2012-256";
					}
					break;
				case "1.2.643.7.1.1.1.2":
					{
						header.alg = "GOST3410-2012-512";
					}
					break;
			}

			// x5c carries the certificate as one standard base64 string of its DER bytes, and x5t
			// carries the thumbprint in the hex form that Thumbprint returns.
			header.x5c = Convert.ToBase64String(certificate.RawData);
			header.x5t = certificate.Thumbprint;

			var encodedHeader = Base64UrlEncoder.Encode(EncodeToUtf8(JsonConvert.SerializeObject(header)));

			var regData = encodedHeader + "." + encodedPayload;

			// The signing input is header.payload as ASCII bytes; both parts are base64url text,
			// so the conversion is exact.
			var signature = Base64UrlEncoder.Encode(CreateSignature(certificate, Encoding.ASCII.GetBytes(regData), isCspProviderNoPrompt));

			return OperationResult<string>.Success(encodedHeader + "." + encodedPayload + "." + signature);
		}

		/// <summary>
		/// Escapes the text in chunks through EscapeLongDataString and unescapes it again,
		/// returning a string that Base64UrlEncoder then encodes.
		/// </summary>
		private static string EncodeToUtf8(string s)
		{
			return Uri.UnescapeDataString(SecurityTools.EscapeLongDataString(s));
		}

		/// <summary>
		/// Вычисление значения подписи для хэша из массива байтов data с использованием закрытого ключа сертификата certificate
		/// </summary>
		/// <param name="certificate">сертификат для подписи</param>
		/// <param name="data">строковое представление данных</param>
		/// <param name="isCspProviderNoPrompt">Флаг доступа к закрытому ключу с использованием СПО ViPNet CSP</param>
		static byte[] CreateSignature(X509Certificate2 certificate, byte[] data, bool isCspProviderNoPrompt = false)
		{
			// The hash algorithm for the key type comes from the private key algorithm and is
			// applied to data. Signing then works on the finished hash, not on data.
			GostAsymmetricAlgorithm asymAlgoritm = (GostAsymmetricAlgorithm)certificate.GetPrivateKeyAlgorithm();

			byte[] hash;
			using (GostHashAlgorithm hashAlgoritm = asymAlgoritm.CreateHashAlgorithm())
			{
				hash = hashAlgoritm.ComputeHash(data);
			}

			AsymmetricAlgorithm publicKey = certificate.GetPublicKeyAlgorithm();
			CspParameters privateKeyInfo = certificate.GetPrivateKeyInfo();

			// With isCspProviderNoPrompt, the container parameters get NoPrompt. A new algorithm
			// object is then built from these parameters for whichever of the three GOST key types
			// matches; otherwise the certificate's private key algorithm is used as it is.
			if (isCspProviderNoPrompt)
			{
				privateKeyInfo.Flags = CspProviderFlags.NoPrompt;
			}

			if (publicKey is Gost_R3410_2001_AsymmetricAlgorithm)
			{
				asymAlgoritm = new Gost_R3410_2001_AsymmetricAlgorithm(privateKeyInfo);
			}

			if (publicKey is Gost_R3410_2012_256_AsymmetricAlgorithm)
			{
				asymAlgoritm = new Gost_R3410_2012_256_AsymmetricAlgorithm(privateKeyInfo);
			}

			if (publicKey is Gost_R3410_2012_512_AsymmetricAlgorithm)
			{
				asymAlgoritm = new Gost_R3410_2012_512_AsymmetricAlgorithm(privateKeyInfo);
			}

			return asymAlgoritm.CreateSignature(hash);
		}

		/// <summary>
		/// Проверка отсоединенной подписи
		/// </summary>
		/// <param name="message">Сообщение в отношении которого проверяется отсоединенная целостность</param>
		/// <param name="detachedSignature">Отсоединенная подпись</param>
		/// <param name="ignoreCertificate">Флаг игнорировать проверку сертификата</param>
		public static void VerifyDetachedSignature(byte[] message, byte[] detachedSignature, bool ignoreCertificate = true, Signer signer = null)
		{
			// The message is supplied as the detached content that the signature's digest is
			// compared with. ignoreCertificate true checks only the signature; false also
			// validates the signer certificates. A failure throws.
			GostSignedCms signedCms = new GostSignedCms(new ContentInfo(message), true);

			signedCms.Decode(detachedSignature);

			signedCms.CheckSignature(ignoreCertificate);

			// Signer data, when given, is compared only with the certificate of the first
			// SignerInfo.
			if (signer != null)
			{
				if (signedCms.SignerInfos.Count == 0)
				{
					throw new Exception("Не удалось получить данные о подписанте из подписи CMS");
				}

				SecurityTools.VerifyCertificateBySigner(signedCms.SignerInfos[0].Certificate, signer);
			}
		}

		/// <summary>
		/// Checks a raw GOST signature over the hash of message, using the certificate's public
		/// key. With ignoreCertificate false, the certificate must first pass peer or chain trust,
		/// and Validate throws on failure. Signer data, if any, is matched before hashing.
		/// </summary>
		public static bool VerifySignature(byte[] message, byte[] signature, X509Certificate2 cert, bool ignoreCertificate = true, Signer signer = null)
		{
			if (!ignoreCertificate)
			{
				X509CertificateValidator.PeerOrChainTrust.Validate(cert);
			}

			if (signer != null)
			{
				SecurityTools.VerifyCertificateBySigner(cert, signer);
			}

			GostAsymmetricAlgorithm key = (GostAsymmetricAlgorithm)cert.GetPublicKeyAlgorithm();

			byte[] hashForInput;

			using (GostHashAlgorithm hashAlgoritm = key.CreateHashAlgorithm())
			{
				hashForInput = hashAlgoritm.ComputeHash(message);
			}

			// The signature is tried as given, then with its bytes in reverse order, so either
			// byte order of the same value is accepted. For example, bytes 01 02 03 are retried as
			// 03 02 01.
			if (key.VerifySignature(hashForInput, signature)) { return true; }

			byte[] signatureBigEndian = signature.Reverse().ToArray();

			return key.VerifySignature(hashForInput, signatureBigEndian);
		}

		private static void VerifyCertificateBySigner(X509Certificate2 cert, Signer signer)
		{
			// Each non-empty field of signer must equal the value CertTools extracts from the
			// certificate. Empty fields are skipped, and the first mismatch throws.
			X509CertificateAddInfo certificateInfo = CertTools.GetCertificateInfo(cert);

			if (!string.IsNullOrEmpty(signer.Snils))
			{
				if (string.IsNullOrEmpty(certificateInfo.Snils))
				{
					throw new Exception("Данные сертификата подписи не содержат СНИЛС");
				}

				var snilsSigner = signer.Snils;
				// The certificate SNILS is parsed as a number and formatted as 000-000-000 00, so
				// 12345678901 gives "123-456-789 01", which matches a signer value written that
				// way. If the signer value is all digits, both sides are compared as 11 digits
				// with leading zeros, so 1234567890 becomes 01234567890.
				var snilsCert = long.Parse(certificateInfo.Snils).ToString("000-000-000 00");
				long snilsAsNum;
				if (long.TryParse(signer.Snils, out snilsAsNum))
				{
					snilsSigner = snilsAsNum.ToString("00000000000");
					snilsCert = long.Parse(certificateInfo.Snils).ToString("00000000000");
				}
				if (!snilsSigner.Equals(snilsCert))
				{
					throw new Exception($"СНИЛС, указанный в данных подписанта ({signer.Snils}), и СНИЛС в сертификате ({snilsCert}) не совпадают");
				}
			}

			if (!string.IsNullOrEmpty(signer.Ogrn))
			{
				// OGRN and INN are compared as exact strings, so formatting and leading zeros must
				// match.
				if (!certificateInfo.Ogrn.Equals(signer.Ogrn))
				{
					throw new Exception($"ОГРН, указанный в данных подписанта ({ signer.Ogrn }), и ОГРН в сертификате ({certificateInfo.Ogrn}) не совпадают");
				}
			}

			if (!string.IsNullOrEmpty(signer.Inn))
			{
				if (!certificateInfo.Inn.Equals(signer.Inn))
				{
					throw new Exception($"ИНН, указанный в данных подписанта ({signer.Inn}), и ИНН в сертификате ({certificateInfo.Inn}) не совпадают");
				}
			}
		}

		/// <summary>
		/// Function wich is used for returning escaped longdata string in parts
		/// </summary>
		/// <param name="value">Исходная строка, которую необходимо "обезопасить"</param>
		public static string EscapeLongDataString(string value)
		{
			// Uri.EscapeDataString is applied to consecutive slices of at most limit characters,
			// and the results are joined. For 70000 characters, loops is 2: slices 0–32758 and
			// 32759–65517, then the last 4482. An exact multiple of limit ends with an empty
			// slice; an empty value gives one empty slice.
			int limit = 32759;
			StringBuilder sb = new StringBuilder();
			int loops = value.Length / limit;
			for (int i = 0; i <= loops; i++)
			{
				if (i < loops)
				{
					sb.Append(Uri.EscapeDataString(value.Substring(limit * i, limit)));
				}
				else
				{
					sb.Append(Uri.EscapeDataString(value.Substring(limit * i)));
				}
			}
			return sb.ToString();
		}

	}
}
