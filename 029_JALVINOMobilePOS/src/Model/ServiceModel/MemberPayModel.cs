using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{/// <summary>
 /// 会员消费模型
 /// </summary>
    public class MemberPayModel
    {
        /// <summary>
        /// 付款会员
        /// </summary>
        public VipMemberModel PayMember { get; set; }
        /// <summary>
        /// 应收
        /// </summary>
        public Decimal PayAmount { get; set; }
        /// <summary>
        /// 实收
        /// </summary>
        public Decimal PayRealyAmt { get; set; }
        /// <summary>
        /// 开台金额（台位费）
        /// </summary>
        public Decimal TotalAmount { get; set; }
        /// <summary>
        /// 付款分数
        /// </summary>
        public Decimal Point { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public String Memo { get; set; }
        /// <summary>
        /// 会员状态改变金额
        /// </summary>
        public virtual MemberStatusChangedModel StatusModel { get; set; }
    }
}
