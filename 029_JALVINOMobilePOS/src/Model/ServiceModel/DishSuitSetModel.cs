using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 套餐设置实体
    /// </summary>
    [Serializable]
    public class DishSuitSetModel
    {
        /// <summary>
        /// 自动标识列
        /// </summary>
        public virtual int FlowID { get; set; }

        /// <summary>
        /// 套餐编码
        /// </summary>
        public virtual string Suitno { get; set; }

        /// <summary>
        /// 菜式编码
        /// </summary>
        public virtual string Dishno { get; set; }

        /// <summary>
        /// 原始规格
        /// </summary>
        public virtual string Spec { get; set; }

        /// <summary>
        /// 原始数量
        /// </summary>
        public virtual decimal Num { get; set; }

        /// <summary>
        /// 替换菜式编码
        /// </summary>
        public virtual string DishnoChange { get; set; }

        /// <summary>
        /// 替换规格
        /// </summary>
        public virtual string SpecChange { get; set; }

        /// <summary>
        /// 替换数量
        /// </summary>
        public virtual decimal? NumChange { get; set; }

        /// <summary>
        /// 替换价格
        /// </summary>
        public virtual decimal? PriceAdd { get; set; }

        /// <summary>
        /// 套餐子项
        /// </summary>
        public virtual int Suititem { get; set; }

        /// <summary>
        /// 是否默认
        /// </summary>
        public virtual string Default { get; set; }

        /// <summary>
        /// 菜式
        /// </summary>
        public DishModel Dish { get; set; }
    }
}
