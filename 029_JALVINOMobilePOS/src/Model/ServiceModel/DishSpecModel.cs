using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 菜品规格
    /// </summary>
    [Serializable]
    public class DishSpecModel
    {
        /// <summary>
        /// Starts empty, so VchSpec reads as string.Empty rather than null.
        /// </summary>
        private string _vchSpec = "";

        /// <summary>
        /// IsDefault starts as "N", so a spec counts as default only when it is set to "Y"
        /// explicitly.
        /// </summary>
        public DishSpecModel()
        {
            IsDefault = "N";
        }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public virtual string ChDishno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public virtual string VchSpec
        {
            get
            {
                return string.IsNullOrEmpty(_vchSpec) ? string.Empty : _vchSpec;
            }
            set { _vchSpec = value; }
        }

        /// <summary>
        /// 普通价x
        /// </summary>
        public virtual decimal? NumPrice1 { get; set; }

        /// <summary>
        /// 特价
        /// </summary>
        public virtual decimal? NumMPrice1 { get; set; }
        /// <summary>
        /// 默认倍率
        /// </summary>
        public virtual long? IntMaterialRate { get; set; }

        /// <summary>
        /// 外卖价
        /// </summary>
        public virtual decimal? NumOutprice { get; set; }

        /// <summary>
        /// 是否是默认规格(N/Y)
        /// </summary>
        public string IsDefault { get; set; }
    }
}
