/*
 * Pairs an organization OGRN, which defaults to empty, with an FssSettings that stays null until
 * assigned.
 */
namespace MinoLor.Fss.Dto.Models {
    public class NotWorkDocExistingNumRange {
        public NotWorkDocExistingNumRange() {
            Ogrn = string.Empty;
        }

        public string Ogrn {
            get;
            set;
        }

        public FssSettings SendSettings {
            get;
            set;
        }
    }
}
