/*
 * Registration record for a device, holding its id, name, type, operator, last date, rights flag
 * and branch.
 */
using System;

namespace JALVINO.MobilePOS.Models
{
    public class t_ipad_register_info
    {
        public string iPadUid { get; set; }

        public string iPadName { get; set; }

        public string devType { get; set; }

        public string operId { get; set; }

        public DateTime? lastDate { get; set; }

        public string hasRight { get; set; }

        /// <summary>
        /// Only exactly "Y" in hasRight reads true; "y", null or empty read false, and setting
        /// stores "Y" or "N".
        /// </summary>
        public bool HasRight { get { return "Y".Equals(hasRight); } set { hasRight = value ? "Y" : "N"; } }

        public string Remark { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 门店名字
        /// </summary>
        public string BranchName { get; set; }

    }
}
