// Stand-in for the GOST R 34.10-2001 / 2012 key classes of the GostCryptography library (GostCryptography.Gost_R3410).
using System.Security.Cryptography;
using GostCryptography.Base;
using Org.BouncyCastle.Crypto.Parameters;

namespace GostCryptography.Gost_R3410
{
	/// <summary>
	/// Ключ ГОСТ Р 34.10-2001
	/// </summary>
	public sealed class Gost_R3410_2001_AsymmetricAlgorithm : GostAsymmetricAlgorithm
	{
		public Gost_R3410_2001_AsymmetricAlgorithm(CspParameters providerParameters) : base(providerParameters, 512) { }

		internal Gost_R3410_2001_AsymmetricAlgorithm(ECPublicKeyParameters publicKey) : base(publicKey, 512) { }

		public override string SignatureAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411";

		public override string KeyExchangeAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:transport-gost2001";

		public override GostHashAlgorithm CreateHashAlgorithm() => new Gost_R3411_94_HashAlgorithm();
	}

	/// <summary>
	/// Ключ ГОСТ Р 34.10-2012, 256 бит
	/// </summary>
	public sealed class Gost_R3410_2012_256_AsymmetricAlgorithm : GostAsymmetricAlgorithm
	{
		public Gost_R3410_2012_256_AsymmetricAlgorithm(CspParameters providerParameters) : base(providerParameters, 512) { }

		internal Gost_R3410_2012_256_AsymmetricAlgorithm(ECPublicKeyParameters publicKey) : base(publicKey, 512) { }

		public override string SignatureAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256";

		public override string KeyExchangeAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:transport-gost2012-256";

		public override GostHashAlgorithm CreateHashAlgorithm() => new Gost_R3411_2012_256_HashAlgorithm();
	}

	/// <summary>
	/// Ключ ГОСТ Р 34.10-2012, 512 бит
	/// </summary>
	public sealed class Gost_R3410_2012_512_AsymmetricAlgorithm : GostAsymmetricAlgorithm
	{
		public Gost_R3410_2012_512_AsymmetricAlgorithm(CspParameters providerParameters) : base(providerParameters, 1024) { }

		internal Gost_R3410_2012_512_AsymmetricAlgorithm(ECPublicKeyParameters publicKey) : base(publicKey, 1024) { }

		public override string SignatureAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512";

		public override string KeyExchangeAlgorithm => "urn:ietf:params:xml:ns:cpxmlsec:algorithms:transport-gost2012-512";

		public override GostHashAlgorithm CreateHashAlgorithm() => new Gost_R3411_2012_512_HashAlgorithm();
	}
}
