/*
 * Splits a compact JWS string on dots into header, payload and signature segments, still encoded,
 * and declares the alg, x5c and x5t header fields.
 */
namespace MinoLor.Fss.Dto.Models.Jws {
    public class Jws {
        public Jws(string text) {
            Text = text;
            // Input with fewer than two dots throws at parts[2], and segments past the third are
            // dropped.
            var parts = Text.Split('.');
            Header = parts[0];
            Payload = parts[1];
            Signature = parts[2];
        }

        public string Header { get; set; }
        public string Payload { get; set; }
        public string Signature { get; set; }
        public string Text { get; set; }
    }

    public class JwsHeader {
        public string alg;
        public string x5c;
        public string x5t;
    }
}
