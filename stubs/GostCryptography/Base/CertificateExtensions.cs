// Stand-in for the X509Certificate2 extension methods of the GostCryptography library: the certificate's GOST key,
// and its key container in the test provider (the certificate is read by BouncyCastle).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using GostCryptography.Gost_R3410;
using Org.BouncyCastle.Crypto.Parameters;

namespace GostCryptography.Base
{
	public static class CertificateExtensions
	{
		private const string Gost2001 = "1.2.643.2.2.19";
		private const string Gost2012_256 = "1.2.643.7.1.1.1.1";
		private const string Gost2012_512 = "1.2.643.7.1.1.1.2";

		/// <summary>
		/// Открытый ключ сертификата
		/// </summary>
		public static GostAsymmetricAlgorithm GetPublicKeyAlgorithm(this X509Certificate2 certificate)
		{
			ECPublicKeyParameters publicKey = certificate.GetBouncyCastleCertificate().GetPublicKey() as ECPublicKeyParameters;
			switch (certificate.PublicKey.Oid.Value)
			{
				case Gost2001:
					return new Gost_R3410_2001_AsymmetricAlgorithm(publicKey);
				case Gost2012_256:
					return new Gost_R3410_2012_256_AsymmetricAlgorithm(publicKey);
				case Gost2012_512:
					return new Gost_R3410_2012_512_AsymmetricAlgorithm(publicKey);
				default:
					throw new CryptographicException($"Алгоритм ключа сертификата '{certificate.PublicKey.Oid.Value}' не поддерживается");
			}
		}

		/// <summary>
		/// Закрытый ключ сертификата (из его контейнера)
		/// </summary>
		public static GostAsymmetricAlgorithm GetPrivateKeyAlgorithm(this X509Certificate2 certificate)
		{
			CspParameters providerParameters = certificate.GetPrivateKeyInfo();
			if (providerParameters == null)
			{
				throw new CryptographicException($"Не найден контейнер закрытого ключа сертификата '{certificate.SerialNumber}'");
			}

			switch (certificate.PublicKey.Oid.Value)
			{
				case Gost2001:
					return new Gost_R3410_2001_AsymmetricAlgorithm(providerParameters);
				case Gost2012_256:
					return new Gost_R3410_2012_256_AsymmetricAlgorithm(providerParameters);
				case Gost2012_512:
					return new Gost_R3410_2012_512_AsymmetricAlgorithm(providerParameters);
				default:
					throw new CryptographicException($"Алгоритм ключа сертификата '{certificate.PublicKey.Oid.Value}' не поддерживается");
			}
		}

		/// <summary>
		/// Параметры контейнера закрытого ключа сертификата; null, если контейнера нет
		/// </summary>
		public static CspParameters GetPrivateKeyInfo(this X509Certificate2 certificate)
		{
			// The container file is looked up by the certificate's serial number here. The library
			// instead reads the key-provider link stored with the certificate, so in this stub
			// only a matching file counts.
			string path = KeyContainers.GetPath(certificate.SerialNumber);
			if (path == null || !System.IO.File.Exists(path))
			{
				return null;
			}

			int providerType = certificate.PublicKey.Oid.Value == Gost2001 ? 75 : certificate.PublicKey.Oid.Value == Gost2012_512 ? 81 : 80;
			return new CspParameters(providerType, null, certificate.SerialNumber);
		}

		internal static Org.BouncyCastle.X509.X509Certificate GetBouncyCastleCertificate(this X509Certificate2 certificate)
		{
			return new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData);
		}
	}
}
