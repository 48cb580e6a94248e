// Stand-in for GostCryptography.Xml.GostEncryptedXml of the GostCryptography library: XML encryption with GOST 28147-89
// (CFB) and the session key carried to the recipient's GOST R 34.10 key (VKO agreement with an ephemeral key, then
// GOST 28147-89 key wrap with a MAC over UKM and key), built on BouncyCastle primitives.
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using GostCryptography.Base;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.CryptoPro;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.X509;

namespace GostCryptography.Xml
{
	/// <summary>
	/// Шифрование XML по ГОСТ
	/// </summary>
	public class GostEncryptedXml : EncryptedXml
	{
		public const string XmlEncGost28147Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gost28147";

		private const string TransportUrlPrefix = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:transport-gost";

		private static readonly byte[] SBox = Gost28147Engine.GetSBox("E-A");

		private static readonly SecureRandom Random = new SecureRandom();

		private readonly XmlDocument _document;

		public GostEncryptedXml()
		{
		}

		public GostEncryptedXml(XmlDocument document) : base(document)
		{
			_document = document;
		}

		/// <summary>
		/// Шифрует элемент для владельца сертификата
		/// </summary>
		public new EncryptedData Encrypt(XmlElement inputElement, X509Certificate2 certificate)
		{
			byte[] sessionKey = SecureRandom.GetNextBytes(Random, 32);

			GostAsymmetricAlgorithm recipientKey = certificate.GetPublicKeyAlgorithm();
			EncryptedKey encryptedKey = new EncryptedKey
			{
				EncryptionMethod = new EncryptionMethod(recipientKey.KeyExchangeAlgorithm),
				CipherData = new CipherData(WrapSessionKey(sessionKey, recipientKey.PublicKey))
			};
			encryptedKey.KeyInfo.AddClause(new KeyInfoX509Data(certificate));

			byte[] iv = SecureRandom.GetNextBytes(Random, 8);
			EncryptedData encryptedData = new EncryptedData
			{
				Type = XmlEncElementUrl,
				EncryptionMethod = new EncryptionMethod(XmlEncGost28147Url),
				CipherData = new CipherData(Arrays.Concatenate(iv, Cipher(true, sessionKey, iv, Encoding.GetBytes(inputElement.OuterXml))))
			};
			encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
			return encryptedData;
		}

		/// <summary>
		/// Расшифровывает все элементы EncryptedData документа ключом сертификата, указанного в EncryptedKey
		/// </summary>
		public new void DecryptDocument()
		{
			foreach (XmlElement element in _document.GetElementsByTagName("EncryptedData", XmlEncNamespaceUrl).OfType<XmlElement>().ToList())
			{
				EncryptedData encryptedData = new EncryptedData();
				encryptedData.LoadXml(element);
				// Any encryption method other than GOST 28147-89 throws here, whereas the library
				// class also falls back to the standard XML Encryption algorithms.
				if (encryptedData.EncryptionMethod?.KeyAlgorithm != XmlEncGost28147Url)
				{
					throw new CryptographicException($"Алгоритм шифрования '{encryptedData.EncryptionMethod?.KeyAlgorithm}' не поддерживается");
				}

				EncryptedKey encryptedKey = encryptedData.KeyInfo.OfType<KeyInfoEncryptedKey>().Select(c => c.EncryptedKey).FirstOrDefault();
				if (encryptedKey?.EncryptionMethod?.KeyAlgorithm == null || !encryptedKey.EncryptionMethod.KeyAlgorithm.StartsWith(TransportUrlPrefix))
				{
					throw new CryptographicException("Не найден ключ сессии, зашифрованный по ГОСТ Р 34.10");
				}

				X509Certificate2 certificate = encryptedKey.KeyInfo.OfType<KeyInfoX509Data>()
					.SelectMany(d => d.Certificates.OfType<X509Certificate2>()).FirstOrDefault();
				if (certificate == null)
				{
					throw new CryptographicException("Не найден сертификат получателя зашифрованного ключа сессии");
				}

				byte[] sessionKey;
				using (GostAsymmetricAlgorithm privateKey = certificate.GetPrivateKeyAlgorithm())
				{
					sessionKey = UnwrapSessionKey(encryptedKey.CipherData.CipherValue, privateKey.PrivateKey);
				}

				byte[] cipherValue = encryptedData.CipherData.CipherValue;
				ReplaceData(element, Cipher(false, sessionKey, Arrays.CopyOfRange(cipherValue, 0, 8), Arrays.CopyOfRange(cipherValue, 8, cipherValue.Length)));
			}
		}

		/// <summary>
		/// GostR3410-KeyTransport: зашифрованный ключ сессии с MAC, параметры шифрования, эфемерный открытый ключ, UKM
		/// </summary>
		private static byte[] WrapSessionKey(byte[] sessionKey, ECPublicKeyParameters recipientKey)
		{
			ECKeyPairGenerator generator = new ECKeyPairGenerator("ECGOST3410");
			generator.Init(new ECKeyGenerationParameters(recipientKey.Parameters, Random));
			AsymmetricCipherKeyPair ephemeral = generator.GenerateKeyPair();
			byte[] ukm = SecureRandom.GetNextBytes(Random, 8);
			byte[] kek = Vko(((ECPrivateKeyParameters)ephemeral.Private).D, recipientKey, ukm);

			return new DerSequence(
				new DerSequence(new DerOctetString(Ecb(true, kek, sessionKey)), new DerOctetString(Mac(kek, ukm, sessionKey))),
				new DerTaggedObject(false, 0, new DerSequence(
					CryptoProObjectIdentifiers.ID_Gost28147_89_CryptoPro_A_ParamSet,
					new DerTaggedObject(false, 0, SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(ephemeral.Public)),
					new DerOctetString(ukm)))).GetEncoded();
		}

		private static byte[] UnwrapSessionKey(byte[] keyTransport, ECPrivateKeyParameters privateKey)
		{
			Asn1Sequence transport = Asn1Sequence.GetInstance(keyTransport);
			Asn1Sequence encryptedKey = Asn1Sequence.GetInstance(transport[0]);
			Asn1Sequence parameters = Asn1Sequence.GetInstance(Asn1TaggedObject.GetInstance(transport[1]), false);
			ECPublicKeyParameters ephemeralKey = (ECPublicKeyParameters)PublicKeyFactory.CreateKey(
				SubjectPublicKeyInfo.GetInstance(Asn1TaggedObject.GetInstance(parameters[1]), false));
			byte[] ukm = Asn1OctetString.GetInstance(parameters[2]).GetOctets();
			byte[] kek = Vko(privateKey.D, ephemeralKey, ukm);

			byte[] sessionKey = Ecb(false, kek, Asn1OctetString.GetInstance(encryptedKey[0]).GetOctets());
			if (!Arrays.FixedTimeEquals(Mac(kek, ukm, sessionKey), Asn1OctetString.GetInstance(encryptedKey[encryptedKey.Count - 1]).GetOctets()))
			{
				throw new CryptographicException("Ключ сессии не удалось расшифровать ключом этого сертификата");
			}

			return sessionKey;
		}

		/// <summary>
		/// VKO ГОСТ Р 34.10-2012: ключ согласования = ГОСТ Р 34.11-2012 (256) от точки (UKM * d * h) * Q
		/// </summary>
		private static byte[] Vko(BigInteger d, ECPublicKeyParameters publicKey, byte[] ukm)
		{
			ECDomainParameters domain = publicKey.Parameters;
			BigInteger k = new BigInteger(1, Arrays.Reverse(ukm)).Multiply(d).Mod(domain.N).Multiply(domain.H);
			Org.BouncyCastle.Math.EC.ECPoint point = publicKey.Q.Multiply(k).Normalize();
			int size = (domain.Curve.FieldSize + 7) / 8;
			byte[] encoded = Arrays.Concatenate(
				Arrays.Reverse(BigIntegers.AsUnsignedByteArray(size, point.AffineXCoord.ToBigInteger())),
				Arrays.Reverse(BigIntegers.AsUnsignedByteArray(size, point.AffineYCoord.ToBigInteger())));

			Gost3411_2012_256Digest digest = new Gost3411_2012_256Digest();
			digest.BlockUpdate(encoded, 0, encoded.Length);
			byte[] kek = new byte[digest.GetDigestSize()];
			digest.DoFinal(kek, 0);
			return kek;
		}

		private static byte[] Ecb(bool encrypt, byte[] key, byte[] data)
		{
			Gost28147Engine engine = new Gost28147Engine();
			engine.Init(encrypt, new ParametersWithSBox(new KeyParameter(key), SBox));
			byte[] result = new byte[data.Length];
			for (int offset = 0; offset < data.Length; offset += 8)
			{
				engine.ProcessBlock(data, offset, result, offset);
			}

			return result;
		}

		private static byte[] Mac(byte[] key, byte[] ukm, byte[] data)
		{
			Gost28147Mac mac = new Gost28147Mac();
			mac.Init(new ParametersWithSBox(new KeyParameter(key), SBox));
			mac.BlockUpdate(ukm, 0, ukm.Length);
			mac.BlockUpdate(data, 0, data.Length);
			byte[] result = new byte[mac.GetMacSize()];
			mac.DoFinal(result, 0);
			return result;
		}

		private static byte[] Cipher(bool encrypt, byte[] key, byte[] iv, byte[] data)
		{
			IBufferedCipher cipher = CipherUtilities.GetCipher("GOST28147/CFB/NoPadding");
			cipher.Init(encrypt, new ParametersWithIV(new ParametersWithSBox(new KeyParameter(key), SBox), iv));
			return cipher.DoFinal(data);
		}
	}
}
