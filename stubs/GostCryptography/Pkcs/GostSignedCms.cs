// Stand-in for GostCryptography.Pkcs.GostSignedCms of the GostCryptography library: CMS SignedData with GOST R 34.10
// signatures, made and checked by the BouncyCastle CMS classes.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using GostCryptography.Base;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Utilities.Collections;

namespace GostCryptography.Pkcs
{
	/// <summary>
	/// Подпись CMS по ГОСТ
	/// </summary>
	public class GostSignedCms
	{
		private readonly ContentInfo _contentInfo;

		private readonly bool _detached;

		private CmsSignedData _signedData;

		public GostSignedCms(ContentInfo contentInfo, bool detached)
		{
			_contentInfo = contentInfo;
			_detached = detached;
		}

		/// <summary>
		/// Подписавшие (с их сертификатами из сообщения)
		/// </summary>
		public IReadOnlyList<GostSignerInfo> SignerInfos => _signedData == null
			? new List<GostSignerInfo>()
			: _signedData.GetSignerInfos().GetSigners()
				.Select(s => new GostSignerInfo(FindCertificate(s) is Org.BouncyCastle.X509.X509Certificate c ? new X509Certificate2(c.GetEncoded()) : null))
				.ToList();

		/// <summary>
		/// Вычисляет подпись ключом из контейнера сертификата подписывающего
		/// </summary>
		public void ComputeSignature(CmsSigner signer)
		{
			Org.BouncyCastle.X509.X509Certificate certificate = signer.Certificate.GetBouncyCastleCertificate();
			string algorithm;
			switch (signer.Certificate.PublicKey.Oid.Value)
			{
				case "1.2.643.2.2.19":
					algorithm = "GOST3411WITHECGOST3410";
					break;
				case "1.2.643.7.1.1.1.2":
					algorithm = "GOST3411-2012-512WITHECGOST3410-2012-512";
					break;
				default:
					algorithm = "GOST3411-2012-256WITHECGOST3410-2012-256";
					break;
			}

			CmsSignedDataGenerator generator = new CmsSignedDataGenerator();
			using (GostAsymmetricAlgorithm key = signer.Certificate.GetPrivateKeyAlgorithm())
			{
				generator.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder()
					.Build(new Asn1SignatureFactory(algorithm, key.PrivateKey), certificate));
			}

			// For any include option other than None, this stub adds only the signer's own
			// certificate, unlike the library's GostSignedCms, which, like SignedCms, adds the
			// issuing chain for WholeChain and ExcludeRoot.
			if (signer.IncludeOption != X509IncludeOption.None)
			{
				generator.AddCertificates(CollectionUtilities.CreateStore(new[] { certificate }));
			}

			_signedData = generator.Generate(new CmsProcessableByteArray(_contentInfo.Content), !_detached);
		}

		public byte[] Encode()
		{
			return _signedData.GetEncoded();
		}

		public void Decode(byte[] encodedMessage)
		{
			_signedData = _detached
				? new CmsSignedData(new CmsProcessableByteArray(_contentInfo.Content), encodedMessage)
				: new CmsSignedData(encodedMessage);
		}

		/// <summary>
		/// Проверяет подписи; без verifySignatureOnly проверяется и срок действия сертификатов
		/// </summary>
		public void CheckSignature(bool verifySignatureOnly)
		{
			ICollection<SignerInformation> signers = _signedData.GetSignerInfos().GetSigners();
			if (signers.Count == 0)
			{
				throw new CryptographicException("Сообщение CMS не содержит подписей");
			}

			foreach (SignerInformation signerInfo in signers)
			{
				Org.BouncyCastle.X509.X509Certificate certificate = FindCertificate(signerInfo);
				if (certificate == null)
				{
					throw new CryptographicException("Не найден сертификат подписавшего");
				}

				bool valid;
				try
				{
					valid = signerInfo.Verify(certificate);
				}
				catch (CmsException e)
				{
					throw new CryptographicException("Подпись CMS неверна: " + e.Message);
				}

				if (!valid)
				{
					throw new CryptographicException("Подпись CMS неверна");
				}

				// Without verifySignatureOnly this stub checks only the signer certificate's
				// validity period, unlike the library's GostSignedCms, which, like
				// SignedCms.CheckSignature(false), also builds and validates the certificate
				// chain.
				if (!verifySignatureOnly && !certificate.IsValidNow)
				{
					throw new CryptographicException("Срок действия сертификата подписавшего истек или не наступил");
				}
			}
		}

		private Org.BouncyCastle.X509.X509Certificate FindCertificate(SignerInformation signerInfo)
		{
			return _signedData.GetCertificates().EnumerateMatches(signerInfo.SignerID).FirstOrDefault();
		}
	}

	/// <summary>
	/// Сведения о подписавшем
	/// </summary>
	public class GostSignerInfo
	{
		internal GostSignerInfo(X509Certificate2 certificate)
		{
			Certificate = certificate;
		}

		public X509Certificate2 Certificate { get; }
	}
}
