// Stand-in for GostCryptography.Xml.GostSignedXml of the GostCryptography library: SignedXml with the GOST algorithms
// registered in CryptoConfig under their XML URIs.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using GostCryptography.Base;

namespace GostCryptography.Xml
{
	/// <summary>
	/// XML-подпись по ГОСТ
	/// </summary>
	public class GostSignedXml : SignedXml
	{
		static GostSignedXml()
		{
			CryptoConfig.AddAlgorithm(typeof(Gost_R3411_94_HashAlgorithm), Gost_R3411_94_HashAlgorithm.AlgorithmNameValue);
			CryptoConfig.AddAlgorithm(typeof(Gost_R3411_2012_256_HashAlgorithm), Gost_R3411_2012_256_HashAlgorithm.AlgorithmNameValue);
			CryptoConfig.AddAlgorithm(typeof(Gost_R3411_2012_512_HashAlgorithm), Gost_R3411_2012_512_HashAlgorithm.AlgorithmNameValue);
			CryptoConfig.AddAlgorithm(typeof(GostSignatureDescription<Gost_R3411_94_HashAlgorithm>), "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411");
			CryptoConfig.AddAlgorithm(typeof(GostSignatureDescription<Gost_R3411_2012_256_HashAlgorithm>), "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256");
			CryptoConfig.AddAlgorithm(typeof(GostSignatureDescription<Gost_R3411_2012_512_HashAlgorithm>), "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512");
		}

		public GostSignedXml(XmlDocument document) : base(document)
		{
		}

		/// <summary>
		/// Поиск элемента по идентификатору, заменяющий стандартный
		/// </summary>
		public Func<XmlDocument, string, XmlElement> GetIdElementHandler { get; set; }

		/// <summary>
		/// Задает сертификат подписи: ключ берется из его контейнера (если он есть), KeyInfo не заполняется
		/// </summary>
		public void SetSigningCertificate(X509Certificate2 certificate)
		{
			// Without a container file, SigningKey is silently left unset here. The library's
			// method assigns GetPrivateKeyAlgorithm's result with no such check, so it fails
			// instead.
			if (certificate.GetPrivateKeyInfo() != null)
			{
				SigningKey = certificate.GetPrivateKeyAlgorithm();
			}
		}

		public override XmlElement GetIdElement(XmlDocument document, string idValue)
		{
			return GetIdElementHandler != null ? GetIdElementHandler(document, idValue) : base.GetIdElement(document, idValue);
		}
	}

	/// <summary>
	/// Описание алгоритма подписи ГОСТ для SignedXml
	/// </summary>
	public sealed class GostSignatureDescription<THash> : SignatureDescription where THash : GostHashAlgorithm, new()
	{
		public GostSignatureDescription()
		{
			KeyAlgorithm = typeof(GostAsymmetricAlgorithm).AssemblyQualifiedName;
			DigestAlgorithm = typeof(THash).AssemblyQualifiedName;
		}

		public override HashAlgorithm CreateDigest() => new THash();

		public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key) => new GostSignatureFormatter { Key = (GostAsymmetricAlgorithm)key };

		public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key) => new GostSignatureDeformatter { Key = (GostAsymmetricAlgorithm)key };

		private sealed class GostSignatureFormatter : AsymmetricSignatureFormatter
		{
			public GostAsymmetricAlgorithm Key;

			public override void SetKey(AsymmetricAlgorithm key) => Key = (GostAsymmetricAlgorithm)key;

			public override void SetHashAlgorithm(string strName) { }

			public override byte[] CreateSignature(byte[] rgbHash) => Key.CreateSignature(rgbHash);
		}

		private sealed class GostSignatureDeformatter : AsymmetricSignatureDeformatter
		{
			public GostAsymmetricAlgorithm Key;

			public override void SetKey(AsymmetricAlgorithm key) => Key = (GostAsymmetricAlgorithm)key;

			public override void SetHashAlgorithm(string strName) { }

			public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature) => Key.VerifySignature(rgbHash, rgbSignature);
		}
	}
}
