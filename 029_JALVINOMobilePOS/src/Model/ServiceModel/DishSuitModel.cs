using System.Collections.Generic;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// A set meal together with its selectable items. This type carries no Serializable or
    /// DataContract attribute.
    /// </summary>
    public class DishSuitModel
    {
        /// <summary>
        /// 菜品编号
        /// </summary>
        public string DishNo { get; set; }

        /// <summary>
        /// 副编号
        /// </summary>
        public string SubNo { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string DishName { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 名称简码
        /// </summary>
        public string Spell { get; set; }

        /// <summary>
        /// 套餐子项
        /// </summary>
        public IList<DishSuitItemModel> Items { get; set; }

        /// <summary>
        /// Items starts as an empty list, so callers can add items without a null check.
        /// </summary>
        public DishSuitModel()
        {
            Items = new List<DishSuitItemModel>();
        }
    }
}
