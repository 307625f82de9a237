using System;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
/// <summary>
    /// 优惠活动-指定存量菜品 上下数据模型
    /// </summary>
    [Serializable]
    public class MemberTypeCountDishModel
    {
        /// <summary>
        /// 资料序号
        /// </summary>
        public virtual string Typeno { get; set; }
        /// <summary>
        /// 菜品编码
        /// </summary>
        public virtual string Dishno { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public virtual string Spec { get; set; }
        /// <summary>
        /// 计价方式：N，1.每满(F),2.超出部分计价(T)
        /// </summary>
        public virtual string Countflag { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public virtual decimal? Count { get; set; }
        /// <summary>
        /// 是否按折扣计价 N.否 C.加金额 R.按折扣
        /// </summary>
        public virtual string Changeflag { get; set; }
        /// <summary>
        /// 折扣(加沽量）或加售价
        /// </summary>
        public virtual decimal? Change { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalAmount { get { return Amount.TryDec() * Change.TryDec(); } }
        /// <summary>
        /// 菜名称
        /// </summary>
        public string DishName { get; set; }
        /// <summary>
        /// 起点号
        /// </summary>
        public string IntID { get; set; }

        /// <summary>
        /// Special flag as text; it is not used in this class.
        /// </summary>
        public string ChSpecialflag { get; set; }

        /// <summary>
        /// Pairs with TableName; only the code is needed to find the table.
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 桌台名称
        /// </summary>
        public string TableName { get; set; }
    }
}
