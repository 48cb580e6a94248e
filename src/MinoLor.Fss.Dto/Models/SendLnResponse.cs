/*
 * Holds ROW_NO, LN_CODE, LN_HASH, LN_STATE and STATUS as strings. The constructor sets each to
 * empty, so unassigned values read as empty rather than null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class SendLnResponse {
        public SendLnResponse() {
            ROW_NO = string.Empty;
            LN_CODE = string.Empty;
            LN_HASH = string.Empty;
            LN_STATE = string.Empty;
            STATUS = string.Empty;
        }
        public string ROW_NO { get; set; }
        public string LN_CODE { get; set; }
        public string LN_HASH { get; set; }
        public string LN_STATE { get; set; }
        public string STATUS { get; set; }
    }
}
