using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 会员状态改变金额模型
    /// 主要是储值金额和积分金额
    /// 如果Num_Amount是未赠金额，则Real_Amount必须加上赠送才算总数
    /// </summary>
    [Serializable]
    public class MemberStatusChangedModel
    {
        /// <summary>
        /// 累计储值或扣除
        /// 充值：STORED
        /// 退费：REFUND
        /// UNDO:撤消退费
        /// 积分：BONUS_POINTS
        /// 扣除：DEDUCTION
        /// 退分：POINT
        /// 退金额：AMOUNT
        /// </summary>
        public virtual string Type { get; set; }
        /// <summary>
        /// 未赠送金额
        /// </summary>
        public virtual decimal Num_Amount { get; set; }
        /// <summary>
        /// 累计储值金额
        /// </summary>
        public virtual decimal Real_Amount { get; set; }
        /// <summary>
        /// 退费原因
        /// </summary>
        public virtual string Memo { get; set; }
        /// <summary>
        /// 充值/退费基本金额
        /// </summary>
        public virtual decimal BaseData { get; set; }
        /// <summary>
        /// 储值方式
        /// </summary>
        public virtual string PayModelNo { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public virtual string Branchno { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public virtual string OperID { get; set; }
        /// <summary>
        /// 是否打印储值凭据
        /// </summary>
        public bool IsPrint { get; set; }
        /// <summary>
        /// 储值实体
        /// </summary>
        public PayModeModel PayModel { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// Not virtual, like IsPrint, PayModel and Point; mixed virtual and non-virtual members
        /// matter to any proxying mapper.
        /// </summary>
        public string Payno { get; set; }
        /// <summary>
        /// 共享类型
        /// </summary>
        public virtual string ShareProperty { get; set; }
    }
}
