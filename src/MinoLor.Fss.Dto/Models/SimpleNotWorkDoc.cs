/*
 * Holds a break code and date, with no base-class request data.
 */
namespace MinoLor.Fss.Dto.Models {
    public class SimpleNotWorkDocBM {
        public string NotWorkDocBreakCode { get; set; }
        public System.DateTime DateBreakMode { get; set; }
    }
}
