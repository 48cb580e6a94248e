/*
 * Extends NotWorkDocBase with one numbered period: Begin and End dates, doctor and commission
 * fields, and isDoc. Only DoctorVkPost and DoctorFio start empty, so DoctorPost and DoctorVkFio
 * stay null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocPeriod : NotWorkDocBase {
        public NotWorkDocPeriod() {
            DoctorVkPost = string.Empty;
            DoctorFio = string.Empty;
        }
        public int Num { get; set; }
        public System.DateTime Begin { get; set; }
        public System.DateTime End { get; set; }
        public string DoctorPost { get; set; }
        public string DoctorFio { get; set; }
        public string DoctorVkPost { get; set; }
        public string DoctorVkFio { get; set; }
        public bool isDoc { get; set; }
    }
}
