// Stand-in for GostCryptography.Base.GostHashAlgorithm and the GOST R 34.11 hash classes of the GostCryptography library
// (hashing is done by BouncyCastle).
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;

namespace GostCryptography.Base
{
	/// <summary>
	/// Базовый класс алгоритмов хэширования ГОСТ Р 34.11
	/// </summary>
	public abstract class GostHashAlgorithm : HashAlgorithm
	{
		private readonly IDigest _digest;

		protected GostHashAlgorithm(IDigest digest, string algorithmName)
		{
			_digest = digest;
			AlgorithmName = algorithmName;
			HashSizeValue = digest.GetDigestSize() * 8;
		}

		/// <summary>
		/// Идентификатор алгоритма хэширования (URI для XML)
		/// </summary>
		public string AlgorithmName { get; }

		public override void Initialize()
		{
			_digest.Reset();
		}

		protected override void HashCore(byte[] array, int ibStart, int cbSize)
		{
			_digest.BlockUpdate(array, ibStart, cbSize);
		}

		protected override byte[] HashFinal()
		{
			byte[] hash = new byte[_digest.GetDigestSize()];
			_digest.DoFinal(hash, 0);
			return hash;
		}
	}

	/// <summary>
	/// ГОСТ Р 34.11-94
	/// </summary>
	public sealed class Gost_R3411_94_HashAlgorithm : GostHashAlgorithm
	{
		public const string AlgorithmNameValue = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411";

		public Gost_R3411_94_HashAlgorithm() : base(new Gost3411Digest(), AlgorithmNameValue) { }
	}

	/// <summary>
	/// ГОСТ Р 34.11-2012, 256 бит
	/// </summary>
	public sealed class Gost_R3411_2012_256_HashAlgorithm : GostHashAlgorithm
	{
		public const string AlgorithmNameValue = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256";

		public Gost_R3411_2012_256_HashAlgorithm() : base(new Gost3411_2012_256Digest(), AlgorithmNameValue) { }
	}

	/// <summary>
	/// ГОСТ Р 34.11-2012, 512 бит
	/// </summary>
	public sealed class Gost_R3411_2012_512_HashAlgorithm : GostHashAlgorithm
	{
		public const string AlgorithmNameValue = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512";

		public Gost_R3411_2012_512_HashAlgorithm() : base(new Gost3411_2012_512Digest(), AlgorithmNameValue) { }
	}
}
