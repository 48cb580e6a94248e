/*
 * Plain field-only shapes: a request carrying string data and a block name, and a certificate
 * summary with name, issuer and validity dates.
 */
using System;

namespace MinoLor.Fss.Dto.Models {
    public class CertificateInfoGet {
        public string StrData;

        public string BlockName;
    }

    public class CertificateInfo {
        public string Name;

        public string Issuer;

        public DateTime NotAfter;

        public DateTime NotBefore;
    }
}
