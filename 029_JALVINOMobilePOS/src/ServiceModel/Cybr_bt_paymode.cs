using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 支付方式
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_paymode
    {
        /// <summary>
        /// 付款代码
        /// </summary>
        [DataMember]
        public string ch_paymodeno { get; set; }
        /// <summary>
        /// 付款名称
        /// </summary>
        [DataMember]
        public string vch_paymode { get; set; }
        /// <summary>
        /// 类型(1=现金类,2=增值类,3=挂账类,4=折扣类,5积分类)
        /// </summary>
        [DataMember]
        public string ch_type { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        [DataMember]
        public decimal num_rate { get; set; }
        /// <summary>
        ///  快捷键
        /// </summary>
        [DataMember]
        public string ch_shortcut { get; set; }
        /// <summary>
        ///  服务费控制
        /// </summary>
        [DataMember]
        public string ch_ctr { get; set; }
        /// <summary>
        /// 自动进账
        /// </summary>
        [DataMember]
        public string ch_ctrl { get; set; }
        /// <summary>
        /// 小计面额
        /// </summary>
        [DataMember]
        public decimal num_maxface { get; set; }
        /// <summary>
        /// 作废
        /// </summary>
        [DataMember]
        public string ch_pointflag { get; set; }
        /// <summary>
        /// 核数
        /// </summary>
        [DataMember]
        public string ch_check { get; set; }
        /// <summary>
        /// 开单券号
        /// </summary>
        [DataMember]
        public string ch_ticketno { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        [DataMember]
        public string ch_validflag { get; set; }
        /// <summary>
        /// 银行号
        /// </summary>
        [DataMember]
        public string ch_bus { get; set; }
        /// <summary>
        /// Carries no summary text of its own. Like the other flag and code fields here it is a
        /// string, so any value the server sends passes through unchecked.
        /// </summary>
        [DataMember]
        public string ch_hang { get; set; }
        /// <summary>
        /// 分类(会员编号/立账方)
        /// </summary>
        [DataMember]
        public string ch_member { get; set; }
        /// <summary>
        /// 收款方
        /// </summary>
        [DataMember]
        public string ch_payee { get; set; }
        /// <summary>
        /// 是否赠送卡进账(1/0)
        /// </summary>
        [DataMember]
        public string ch_free { get; set; }
        /// <summary>
        /// 否收取积分(1/0) 
        /// </summary>
        [DataMember]
        public string ch_receivedflag { get; set; }
    }
}
