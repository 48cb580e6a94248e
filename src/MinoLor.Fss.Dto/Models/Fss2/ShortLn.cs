using System;

namespace MinoLor.Fss.Dto.Models.Fss2 {
    /// <summary>
    /// Summary of one ЭЛН. DateOpen is non-nullable, so an unset value reads as DateTime.MinValue.
    /// StateCode holds the raw reference code string.
    /// </summary>
    public class ShortLn {
        /// <summary>
        /// Номер больничного
        /// </summary>
        public string Number {
            get;
            set;
        }

        /// <summary>
        /// Дата открытия
        /// </summary>
        public DateTime DateOpen {
            get;
            set;
        }

        /// <summary>
        /// Код текущего состояния листка нетрудоспособности
        /// <see cref="https://portal.fss.ru/fss/mainpage/multitabs.do?longOperation=STARENDOPER&shownavigation=%2Fnsi%2FshowEdituNavigationNsi.do&historyId=&bean.secVersion=N&menuTree.selectedSection=230&bean.secVersionId=0&expandRef=230.0.&ulAdd-u&globalBarCollapsedValue=false&nextExpand=false&soft_back_flag=Y"/>
        /// </summary>
        public string StateCode {
            get;
            set;
        }

        /// <summary>
        /// ОГРН МО, открывшей ЭЛН
        /// </summary>
        public string LpuOgrn {
            get;
            set;
        }
    }
}
