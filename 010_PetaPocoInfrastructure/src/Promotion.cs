using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 活动信息
    /// </summary>
    public class Promotion
    {
        /// <summary>
        /// 商户编号
        /// </summary>
        public string ShopId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 活动档案编号
        /// </summary>
        public string PromotionNo { get; set; }

        /// <summary>
        /// 活动名称
        /// </summary>
        public string SaleName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 活动类型，1-折扣，11梯度折扣，2-特价，3－买赠，8-会员买赠，4-满减，12－优惠，1-折扣，11-组合折扣，5－BBC，6-赠送,A－搭售,9-组套
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 买赠模式，1-买赠，2-满赠
        /// </summary>
        public string Mflag { get; set; }

        /// <summary>
        /// 活动开始日期
        /// </summary>
        public DateTime DBegin { get; set; }

        /// <summary>
        /// 活动截止日期
        /// </summary>
        public DateTime DEnd { get; set; }

        /// <summary>
        /// 活动开始时间
        /// </summary>
        public DateTime SBegin { get; set; }

        /// <summary>
        /// 活动截止时间
        /// </summary>
        public DateTime SEnd { get; set; }

        /// <summary>
        /// 星期天
        /// </summary>
        public string Sun { get; set; }

        /// <summary>
        /// 星期一
        /// </summary>
        public string Mon { get; set; }

        /// <summary>
        /// 星期二
        /// </summary>
        public string Tue { get; set; }

        /// <summary>
        /// 星期三
        /// </summary>
        public string Wed { get; set; }

        /// <summary>
        /// 星期四
        /// </summary>
        public string Thu { get; set; }

        /// <summary>
        /// 星期五
        /// </summary>
        public string Fri { get; set; }

        /// <summary>
        /// 星期六
        /// </summary>
        public string Sat { get; set; }

        /// <summary>
        /// 会员维护
        /// </summary>
        public string Member { get; set; }

        /// <summary>
        /// 会员生日前几天享受活动
        /// </summary>
        public int Day { get; set; }

        /// <summary>
        /// 生日会员期间
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public string StopFlag { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string MemberTypeNo { get; set; }

        /// <summary>
        /// 是否只为会员开放，0－不开放，1－开放
        /// </summary>
        public string Fav { get; set; }

        /// <summary>
        /// 保留不用
        /// </summary>
        public string More { get; set; }

        /// <summary>
        /// 是否审核，0－未审核，1－已审核
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime OperateDate { get; set; }

        /// <summary>
        /// 审核人
        /// </summary>
        public string Auditor { get; set; }

        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime AuditDate { get; set; }

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid { get; set; }


    }
}
