using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 检测是否可以预结
    /// </summary>
    [Serializable]
    public class SettleAccountCheck
    {
        /// <summary>
        /// 结账主档
        /// </summary>
        public PosPayMaster master { get; set; }

        /// <summary>
        /// 结账付款档
        /// </summary>
        public List<PosPayDetail> payDetails { get; set; }

        /// <summary>
        /// 下单点菜表
        /// </summary>
        public List<PosOrderDish> orders { get; set; }

        /// <summary>
        /// 是否打印
        /// </summary>
        public string printFlag { get; set; }
    }
}
