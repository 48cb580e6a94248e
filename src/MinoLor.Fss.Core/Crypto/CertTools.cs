/*
 * Finds signing certificates in the Windows certificate stores, reads owner attributes from a
 * certificate's subject, checks that subject against a doctor's details, and pulls a certificate
 * out of a WS-Security block of signed SOAP XML. GetCertificateInfo and ValidateSign read the
 * subject through GetSubject, which re-parses the raw certificate with BouncyCastle, and through
 * GetSubjectValue, which reads one attribute by OID. Each public method reports failure in its own
 * way: GetCertificate returns null, ValidateSign throws, and GetCetificateInfo returns an error
 * result.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.Models;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace MinoLor.Fss.Core.Crypto
{
	/// <summary>
	/// Дополнительные сведения о владельце сертификата
	/// </summary>
	public class X509CertificateAddInfo
	{
		/// <summary>
		/// GetCertificateInfo fills each of these three from the subject attribute with the
		/// matching OID. The value is an empty string, never null, when the subject lacks that
		/// attribute.
		/// </summary>
		public string Snils { get; set; }

		public string Ogrn { get; set; }

		public string Inn { get; set; }
	}

	/// <summary>
	/// Класс реализует вспомогательные методы работы с сертификатами
	/// </summary>
	public static class CertTools
	{
		private const string xmlns_soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string xmlns_wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

		/// <summary>
		/// These are subject attribute OIDs read through GetSubjectValue. ValidateSign treats the
		/// given-name value as the first name followed, after a space, by the patronymic.
		/// </summary>
		private const string OidSnils = "1.2.643.100.3";
		private const string OidOgrn = "1.2.643.100.1";
		private const string OidInn = "1.2.643.3.131.1.1";
		private const string OidSurname = "2.5.4.4";
		private const string OidGivenName = "2.5.4.42";

		/// <summary>
		/// Найти действующий сертификат по серийному номеру в хранилище "Личные"
		/// </summary>
		/// <param name="certNum">Серийный номер сертификата (пробелы и регистр не важны)</param>
		/// <param name="isSysStore">true - хранилище текущего пользователя, false - хранилище компьютера</param>
		/// <returns>Сертификат либо null, если он не найден или недействителен</returns>
		public static X509Certificate2 GetCertificate(string certNum, bool isSysStore)
		{
			// Keeps only hex digits, so spaces and separators in the input are allowed: "01 A2:ff"
			// becomes "01A2ff", which is then compared case-insensitively with SerialNumber. Null
			// input or input with no hex digits returns null before any store is opened.
			string serial = new string((certNum ?? string.Empty).Where(Uri.IsHexDigit).ToArray());
			if (serial.Length == 0)
			{
				return null;
			}

			// The mapping is easy to misread: isSysStore true opens the current user's personal
			// store, and false opens the machine's personal store.
			X509Store store = new X509Store(StoreName.My, isSysStore ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
			try
			{
				store.Open(OpenFlags.ReadOnly);
				// Compares local time with NotBefore and NotAfter, which X509Certificate2 reports
				// in local time. Matches that are expired or not yet valid are skipped, and the
				// first remaining match is returned.
				DateTime now = DateTime.Now;
				return store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c =>
					string.Equals(c.SerialNumber, serial, StringComparison.OrdinalIgnoreCase) && c.NotBefore <= now && now <= c.NotAfter);
			}
			finally
			{
				store.Close();
			}
		}

		/// <summary>
		/// Получить СНИЛС, ОГРН и ИНН владельца сертификата
		/// </summary>
		/// <param name="certificate">Сертификат</param>
		public static X509CertificateAddInfo GetCertificateInfo(X509Certificate2 certificate)
		{
			X509Name subject = GetSubject(certificate);
			return new X509CertificateAddInfo
			{
				Snils = GetSubjectValue(subject, OidSnils),
				Ogrn = GetSubjectValue(subject, OidOgrn),
				Inn = GetSubjectValue(subject, OidInn)
			};
		}

		/// <summary>
		/// Проверить, что сертификат принадлежит врачу (СНИЛС, фамилия, имя и отчество)
		/// </summary>
		/// <param name="certificate">Сертификат подписи</param>
		/// <param name="docInfo">Данные врача</param>
		public static void ValidateSign(X509Certificate2 certificate, DoctorInfo docInfo)
		{
			// Each check below runs only when the matching doctor field is non-blank, and the
			// method throws on the first mismatch. docInfo itself must not be null.
			X509Name subject = GetSubject(certificate);

			if (!string.IsNullOrWhiteSpace(docInfo.Snils))
			{
				string snils = GetSubjectValue(subject, OidSnils);
				// Compares digits only, so "123-456-789 01" matches "12345678901". A certificate
				// without the attribute gives "", which fails against any non-blank value.
				if (Digits(docInfo.Snils) != Digits(snils))
				{
					throw new Exception($"СНИЛС подписанта ({docInfo.Snils}) не совпадает со СНИЛС в сертификате ({snils})");
				}
			}

			if (!string.IsNullOrWhiteSpace(docInfo.Surname))
			{
				string surname = GetSubjectValue(subject, OidSurname);
				if (Normalize(docInfo.Surname) != Normalize(surname))
				{
					throw new Exception($"Фамилия подписанта ({docInfo.Surname}) не совпадает с фамилией в сертификате ({surname})");
				}
			}

			// Splits once, at the first space: "Ivan  Petrovich" normalizes and splits to ["IVAN",
			// "PETROVICH"]. A missing attribute gives [""], so index 0 always exists.
			string[] givenName = Normalize(GetSubjectValue(subject, OidGivenName)).Split(new[] { ' ' }, 2);

			if (!string.IsNullOrWhiteSpace(docInfo.Name) && Normalize(docInfo.Name) != givenName[0])
			{
				throw new Exception($"Имя подписанта ({docInfo.Name}) не совпадает с именем в сертификате ({givenName[0]})");
			}

			// With a one-word given name the patronymic is empty, so any non-blank
			// docInfo.Patronymic then fails.
			string patronymic = givenName.Length > 1 ? givenName[1] : string.Empty;
			if (!string.IsNullOrWhiteSpace(docInfo.Patronymic) && Normalize(docInfo.Patronymic) != patronymic)
			{
				throw new Exception($"Отчество подписанта ({docInfo.Patronymic}) не совпадает с отчеством в сертификате ({patronymic})");
			}
		}

		/// <summary>
		/// Получить сведения о сертификате подписи блока документа
		/// </summary>
		/// <param name="certGet">Подписанный xml и наименование блока подписи (1, 2, 3, 3_vk, ...)</param>
		public static OperationResult<CertificateInfo> GetCetificateInfo(CertificateInfoGet certGet)
		{
			try
			{
				// Every failure, including these checks, malformed XML and bad base64, is caught
				// below and returned as an error result.
				if (string.IsNullOrEmpty(certGet?.StrData))
				{
					throw new Exception("Не задан подписанный xml");
				}

				if (string.IsNullOrEmpty(certGet.BlockName))
				{
					throw new Exception("Не задано наименование блока подписи");
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(certGet.StrData);

				// Takes the first Security header, in document order, whose soapenv actor ends
				// with "_<BlockName>_doc" or "_<BlockName>". For "3", actors ending in "_3_doc" or
				// "_3" match, but "_13" and "_3_vk" do not. A missing actor reads as "" and never
				// matches.
				XmlElement security = doc.GetElementsByTagName("Security", xmlns_wsse).OfType<XmlElement>().FirstOrDefault(e =>
				{
					string actor = e.GetAttribute("actor", xmlns_soapenv);
					return actor.EndsWith("_" + certGet.BlockName + "_doc") || actor.EndsWith("_" + certGet.BlockName);
				});
				if (security == null)
				{
					throw new Exception($"Не найден блок подписи \"{certGet.BlockName}\"");
				}

				XmlElement token = security.GetElementsByTagName("BinarySecurityToken", xmlns_wsse).OfType<XmlElement>().FirstOrDefault();
				if (token == null || string.IsNullOrWhiteSpace(token.InnerText))
				{
					throw new Exception($"Не найден сертификат в блоке подписи \"{certGet.BlockName}\"");
				}

				// Only the first token in the chosen header is used; its whitespace is trimmed
				// before base64 decoding.
				X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(token.InnerText.Trim()));

				return OperationResult<CertificateInfo>.Success(new CertificateInfo
				{
					Name = certificate.Subject,
					Issuer = certificate.Issuer,
					NotBefore = certificate.NotBefore,
					NotAfter = certificate.NotAfter
				});
			}
			catch (Exception e)
			{
				// The error result carries null data, and its message is the exception text after
				// a fixed prefix.
				return OperationResult<CertificateInfo>.Error("Получение сведений о сертификате: " + e.Message, null);
			}
		}

		private static X509Name GetSubject(X509Certificate2 certificate)
		{
			// Parses the DER bytes with BouncyCastle to get an X509Name that can be queried by
			// OID.
			return new X509CertificateParser().ReadCertificate(certificate.RawData).SubjectDN;
		}

		private static string GetSubjectValue(X509Name name, string oid)
		{
			// When the subject repeats an OID, only the first value is used.
			return name.GetValueList(new DerObjectIdentifier(oid)).FirstOrDefault() ?? string.Empty;
		}

		private static string Digits(string value)
		{
			return new string(value.Where(char.IsDigit).ToArray());
		}

		private static string Normalize(string value)
		{
			// Splitting with a null separator breaks on any whitespace. Rejoining with single
			// spaces, upper-casing and replacing Ё makes comparisons ignore spacing, case and that
			// letter: " ёлкина " becomes "ЕЛКИНА".
			return string.Join(" ", value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant().Replace('Ё', 'Е');
		}
	}
}
