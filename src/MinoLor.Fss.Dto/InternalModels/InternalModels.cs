/*
 * Describes which certificate to sign with: the abstract base carries the certificate number,
 * password, reference and a system-store flag. One subclass adds an actor string, and the other
 * adds the names of the sign block node and its parent. Every constructor sets its strings to
 * empty rather than null, and the base sets the flag to false.
 */
namespace MinoLor.Fss.Dto.InternalModels {
    public abstract class BaseSignAttributes {
        public BaseSignAttributes() {
            CertNum = string.Empty;
            Reference = string.Empty;
            CertPass = string.Empty;
            IsSysStore = false;
        }

        public string CertNum {
            get;
            set;
        }

        public string CertPass {
            get;
            set;
        }

        public string Reference {
            get;
            set;
        }

        public bool IsSysStore {
            get;
            set;
        }
    }

    public class SignAttributes : BaseSignAttributes {
        public SignAttributes() {
            Actor = string.Empty;
        }

        public string Actor {
            get;
            set;
        }
    }

    public class SignSmevAttributes : BaseSignAttributes {
        public SignSmevAttributes() {
            ParentSignBlockNodeName = string.Empty;
            SignBlockNodeName = string.Empty;
        }

        public string ParentSignBlockNodeName {
            get;
            set;
        }

        public string SignBlockNodeName {
            get;
            set;
        }
    }
}
