using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 活动主要信息
    /// </summary>
    public class PromotionMaster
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
        public string SheetNo { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public string ItemSpec { get; set; }

        /// <summary>
        /// 活动内容
        /// </summary>
        public decimal NumAmt { get; set; }

        /// <summary>
        /// 活动类型，1-折扣，（折扣菜品时，菜品规格是99，表示可以应用于任何规格。），2-特价，3－买赠，8-会员买赠，4-满减（满减时，菜品规格是99，表示只要满足活动内容即可），12－优惠，1-折扣，（类型除1在界面不显示，但有效）11-组合折扣5－BBC，6-赠送,A－搭售,9-组套
        /// </summary>
        public string PrompotionType { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime DBegin { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime DEnd { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime SBegin { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime SEnd { get; set; }

        /// <summary>
        /// 审核标记
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// 审核人
        /// </summary>
        public string Auditor { get; set; }

        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime AuditDate { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperateDate { get; set; }

        /// <summary>
        /// 动态停用标志
        /// </summary>
        public string StopFlag { get; set; }

        /// <summary>
        /// 保留不用
        /// </summary>
        public string Trans { get; set; }

        /// <summary>
        /// 星期日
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
        /// 保留不用
        /// </summary>
        public string Guid { get; set; }
    }
}
