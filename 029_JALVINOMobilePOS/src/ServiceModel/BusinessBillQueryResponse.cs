using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 查询业务主体返回值
    /// </summary>
    [DataContract]
    [Serializable]
    public class BusinessBillQueryResponse
    {

        /// <summary>
        /// 交易号
        /// </summary>
        [DataMember]
        public string ch_payno { get; set; }

        /// <summary>
        /// 账单号
        /// </summary>
        [DataMember]
        public string ch_billno { get; set; }

        /// <summary>
        /// 台位号
        /// </summary>
        [DataMember]
        public string ch_tableno { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public DateTime dt_operdate { get; set; }

        /// <summary>
        /// 业务类型编号
        /// </summary>
        [DataMember]
        public string ch_bustype { get; set; }

        /// <summary>
        /// 座位菜单操作时间
        /// </summary>
        [DataMember]
        public string dt_kdprint { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        [DataMember]
        public decimal num_person { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string vch_memo { get; set; }
        /// <summary>
        /// 收银员编号
        /// </summary>
        [DataMember]
        public string vch_operID { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        [DataMember]
        public decimal num_ys { get; set; }
        /// <summary>
        /// 消费金额
        /// </summary>
        [DataMember]
        public decimal num_cost { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        [DataMember]
        public decimal num_discount { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        [DataMember]
        public decimal num_present { get; set; }
        /// <summary>
        /// 抹数
        /// </summary>
        [DataMember]
        public decimal num_blotout { get; set; }
        /// <summary>
        /// 低消金额
        /// </summary>
        [DataMember]
        public decimal num_free { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        [DataMember]
        public string vch_memberno { get; set; }
        /// <summary>
        /// 同步后台标志
        /// </summary>
        [DataMember]
        public string ch_hq { get; set; }
        /// <summary>
        /// 会员名
        /// </summary>
        [DataMember]
        public string vch_member { get; set; }
        /// <summary>
        /// 会员消费后剩余积分
        /// </summary>
        [DataMember]
        public decimal num_card_point { get; set; }
        /// <summary>
        /// 消费奖励积分
        /// </summary>
        [DataMember]
        public decimal num_point { get; set; }

    }
}
