using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 菜品单位实体
    /// </summary>
    [Serializable]
    public class DishUnitModel
    {
        /// <summary>
        /// 单位编码
        /// </summary>
        public virtual string UnitNo { get; set; }

        /// <summary>
        /// 单位名称	
        /// </summary>
        public virtual string UnitName { get; set; }

        /// <summary>
        /// 数量类型(1=计数,2=小数）
        /// </summary>
        public virtual string NumType { get; set; }

        /// <summary>
        ///  缺省数量
        /// </summary>
        public virtual decimal Default { get; set; }
    }
}
