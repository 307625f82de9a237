using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 储值送券设置模型
    /// </summary>
    [Serializable]
    public  class MemberSaleTicketSetModel
    {

        /// <summary>
        /// flowid -系统自动生成
        /// </summary>
        public virtual int FlowId { get; set; }
		/// <summary>
        /// 序号
        /// </summary>
        public virtual int Id { get; set; }
		/// <summary>
        /// 金额储值方式（smt_pm_paymode/4.枚举类型）
        /// </summary>
        public virtual string Way { get; set; }
		/// <summary>
        /// 优惠劵编码
        /// </summary>
        public virtual string TicketNo { get; set; }
		/// <summary>
        /// 优惠劵名称
        /// </summary>
        public virtual string TicketName { get; set; }
		/// <summary>
        /// 优惠券类型(枚举)
        /// </summary>
        public virtual string FavType { get; set; }
		/// <summary>
        /// 批次数
        /// </summary>
        public virtual int? Ticket { get; set; }
		/// <summary>
        /// 使用时间
        /// </summary>
        public virtual int? Day { get; set; }
		/// <summary>
        /// 操作人
        /// </summary>
        public virtual string OperId { get; set; }
		/// <summary>
        /// 操作日期
        /// </summary>
        public virtual DateTime OperDate { get; set; }
		/// <summary>
        /// 累计储值金额
        /// </summary>
        public virtual decimal Amt { get; set; }
		/// <summary>
        /// 券张数
        /// </summary>
        public virtual decimal TicketAmt { get; set; }
		/// <summary>
        /// 提示信息
        /// </summary>
        public virtual string Message { get; set; }
		/// <summary>
        /// 优惠券开始日期
        /// </summary>
        public virtual DateTime? DBegin { get; set; }
		/// <summary>
        /// 优惠券结束日期
        /// </summary>
        public virtual DateTime? DEnd { get; set; }
		/// <summary>
        /// 优惠券开始时间
        /// </summary>
        public virtual DateTime? DBeginTime { get; set; }
		/// <summary>
        /// 优惠券结束时间
        /// </summary>
        public virtual DateTime? DEndTime { get; set; }
    }
}
