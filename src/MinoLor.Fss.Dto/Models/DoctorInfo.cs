/*
 * Identifies a doctor by surname, name, patronymic and SNILS. It has no defaults, so every value
 * starts null.
 */
namespace MinoLor.Fss.Dto.Models {
    public class DoctorInfo {
        public string Surname {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }

        public string Patronymic {
            get;
            set;
        }

        public string Snils {
            get;
            set;
        }
    }
}
