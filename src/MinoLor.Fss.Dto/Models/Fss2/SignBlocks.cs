/*
 * Extends the result, hospital-breach and treatment-period models with what signing one block
 * needs: a SignSettings and the signing doctor's DoctorInfo. SignPeriod also adds Num and IsDoc.
 * The added references stay null until assigned.
 */
namespace MinoLor.Fss.Dto.Models.Fss2 {
    public class SignLnResult : LnResult {
        public SignSettings Settings {
            get;
            set;
        }

        public DoctorInfo DoctorInfo {
            get;
            set;
        }
    }

    public class SignHospitalBreach : HospitalBreach {
        public SignSettings Settings {
            get;
            set;
        }

        public DoctorInfo DoctorInfo {
            get;
            set;
        }
    }

    public class SignPeriod : Period {
        public int Num {
            get;
            set;
        }

        public bool IsDoc {
            get;
            set;
        }

        public SignSettings Settings {
            get;
            set;
        }

        public DoctorInfo DoctorInfo {
            get;
            set;
        }
    }
}
