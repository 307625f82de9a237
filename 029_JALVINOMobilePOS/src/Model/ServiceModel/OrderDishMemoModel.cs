using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// Preparation note attached to an ordered dish; NumNum minus NumBack times NumPriceAdd is what
    /// it adds to the dish price.
    /// </summary>
    [Serializable]
    public partial class OrderDishMemoModel
    {
        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string ChBillno { get; set; }

        /// <summary>
        /// 台位编号
        /// </summary>
        public virtual string ChTableno { get; set; }

        /// <summary>
        /// 菜品的内码（自动编号）
        /// </summary>
        public virtual int IntId { get; set; }

        /// <summary>
        /// 自动编号
        /// </summary>
        public virtual int IntPmId { get; set; }

        /// <summary>
        /// VchPrintMemo
        /// </summary>
        public virtual string VchPrintMemo { get; set; }

        /// <summary>
        /// 单个做法的加价金额
        /// </summary>
        public virtual decimal NumPriceAdd { get; set; }
        /// <summary>
        /// 菜品做法数量实际等于菜品的数量
        /// </summary>
        public virtual decimal NumNum { get; set; }
        /// <summary>
        /// 退菜数量，退的菜品数量时，将所有的做法数量均置为已回收
        /// </summary>
        public virtual decimal NumBack { get; set; }

        /// <summary>
        /// 做法是临时add进的 Y or N  ,设置时间： 做法结算时，update=Y
        /// </summary>
        public virtual string ChHand { get; set; }

        /// <summary>
        /// 做法是否受菜品数量控制 Default:N
        /// </summary>
        public virtual string ChQtyflag { get; set; }

        /// <summary>
        /// 做法编码
        /// </summary>
        public virtual string ChNo { get; set; }

        /// <summary>
        /// 大类别
        /// </summary>
        public virtual string ChUpflag { get; set; }

        /// <summary>
        /// 做法类别
        /// </summary>
        public virtual string ChMaterialflag { get; set; }

        /// <summary>
        /// 是否为菜品做法信息
        /// </summary>
        public virtual bool IsPrivateMemo { get; set; }

        /// <summary>
        /// 菜品是否有做法信息
        /// </summary>
        public virtual bool IsMemo { get; set; }

        /// <summary>
        /// 做法类型编码
        /// </summary>
        public virtual string MemoTypeNo { get; set; }
        
        /// <summary>
        /// Kept as a string here, while OrderDishModel.UUID is a Guid.
        /// </summary>
        public virtual string UUID { get; set; }
    }
}
