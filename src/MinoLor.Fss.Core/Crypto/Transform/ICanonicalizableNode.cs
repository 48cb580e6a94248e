using System.Text;
using System.Security.Cryptography;

namespace MinoLor.Fss.Core.Crypto.Transform
{
	/// <summary>
	/// Represents a node that can be part of a node set and canonicalized for use in e.g. for signatures and encryption
	/// </summary>
	internal interface ICanonicalizableNode
	{
		bool IsInNodeSet { get; set; }		

		/// <summary>
		/// Write and WriteHash take the same context: the node's position relative to the root and
		/// the inherited namespaces.
		/// </summary>
		void Write(StringBuilder strBuilder, DocPosition docPos, AncestralNamespaceContextManager anc);

		void WriteHash(HashAlgorithm hash, DocPosition docPos, AncestralNamespaceContextManager anc);
	}
}
