/*
 * Adds a break code and date to the base request fields.
 */
namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocBreakMode : NotWorkDocBase {
        public string NotWorkDocBreakCode { get; set; }
        public System.DateTime DateBreakMode { get; set; }
    }
}
