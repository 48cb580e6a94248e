// Stand-in for GostCryptography.Base.GostAsymmetricAlgorithm of the GostCryptography library: a GOST R 34.10 key
// (public from a certificate, or private from a key container of the test provider), signing by BouncyCastle.
using System.IO;
using System.Security;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;

namespace GostCryptography.Base
{
	/// <summary>
	/// Базовый класс ключей ГОСТ Р 34.10
	/// </summary>
	public abstract class GostAsymmetricAlgorithm : AsymmetricAlgorithm
	{
		protected GostAsymmetricAlgorithm(ECPublicKeyParameters publicKey, int keySize)
		{
			KeySizeValue = keySize;
			LegalKeySizesValue = new[] { new KeySizes(keySize, keySize, 0) };
			PublicKey = publicKey;
		}

		/// <summary>
		/// Открывает контейнер закрытого ключа
		/// </summary>
		protected GostAsymmetricAlgorithm(CspParameters providerParameters, int keySize) : this((ECPublicKeyParameters)null, keySize)
		{
			string path = KeyContainers.GetPath(providerParameters?.KeyContainerName);
			if (path == null || !File.Exists(path))
			{
				throw new CryptographicException($"Контейнер закрытого ключа '{providerParameters?.KeyContainerName}' не найден");
			}

			using (TextReader reader = File.OpenText(path))
			{
				PrivateKey = new PemReader(reader).ReadObject() as ECPrivateKeyParameters;
			}

			if (PrivateKey == null)
			{
				throw new CryptographicException($"Контейнер закрытого ключа '{providerParameters.KeyContainerName}' поврежден");
			}

			PublicKey = new ECPublicKeyParameters(PrivateKey.AlgorithmName, PrivateKey.Parameters.G.Multiply(PrivateKey.D).Normalize(), PrivateKey.Parameters);
		}

		internal ECPublicKeyParameters PublicKey { get; }

		internal ECPrivateKeyParameters PrivateKey { get; }

		/// <summary>
		/// Создает алгоритм хэширования, соответствующий ключу
		/// </summary>
		public abstract GostHashAlgorithm CreateHashAlgorithm();

		/// <summary>
		/// Вычисляет подпись хэша (s || r)
		/// </summary>
		public byte[] CreateSignature(byte[] hash)
		{
			if (PrivateKey == null)
			{
				throw new CryptographicException("Закрытый ключ недоступен");
			}

			ECGost3410Signer signer = new ECGost3410Signer();
			signer.Init(true, new ParametersWithRandom(PrivateKey, new SecureRandom()));
			BigInteger[] rs = signer.GenerateSignature(hash);
			int size = CoordinateSize;
			return Arrays.Concatenate(BigIntegers.AsUnsignedByteArray(size, rs[1]), BigIntegers.AsUnsignedByteArray(size, rs[0]));
		}

		/// <summary>
		/// Проверяет подпись хэша (s || r)
		/// </summary>
		public bool VerifySignature(byte[] hash, byte[] signature)
		{
			int size = CoordinateSize;
			if (signature == null || signature.Length != 2 * size)
			{
				return false;
			}

			ECGost3410Signer signer = new ECGost3410Signer();
			signer.Init(false, PublicKey);
			return signer.VerifySignature(hash, new BigInteger(1, signature, size, size), new BigInteger(1, signature, 0, size));
		}

		/// <summary>
		/// Задает пароль контейнера (ключи тестового провайдера паролем не защищены)
		/// </summary>
		public void SetContainerPassword(SecureString password)
		{
		}

		internal int CoordinateSize => (PublicKey.Parameters.N.BitLength + 7) / 8;
	}

	/// <summary>
	/// Контейнеры закрытых ключей тестового провайдера: файл {серийный номер сертификата}.key (PKCS#8, PEM) в каталоге Folder
	/// </summary>
	internal static class KeyContainers
	{
		public const string Folder = "/var/lib/gost-keys";

		public static string GetPath(string containerName)
		{
			if (string.IsNullOrEmpty(containerName) || containerName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				return null;
			}

			return Path.Combine(Folder, containerName + ".key");
		}
	}
}
