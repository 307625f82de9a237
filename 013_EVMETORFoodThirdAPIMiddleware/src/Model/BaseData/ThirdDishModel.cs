using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 菜品信息响应
    /// </summary>
    public class ThirdDishModel
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dish_no { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string dish_name { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public string dish_spec { get; set; }

        /// <summary>
        /// 大类编码
        /// </summary>
        public string dish_large_type_no { get; set; }

        /// <summary>
        /// 小类编码
        /// </summary>
        public string dish_small_type_no { get; set; }

        /// <summary>
        /// 菜品单位编码
        /// </summary>
        public string dish_unit_no { get; set; }

        /// <summary>
        /// 菜品单位名称
        /// </summary>
        public string dish_unit_name { get; set; }

        /// <summary>
        /// 菜品销售价
        /// </summary>
        public decimal dish_sale_price { get; set; }

        /// <summary>
        /// 菜品原价
        /// </summary>
        public decimal dish_original_price { get; set; }

        /// <summary>
        /// 菜品私有备注
        /// </summary>
        public IEnumerable<DishPrivateMemoModel> dish_private_memos { get; set; }

        /// <summary>
        /// All related branch numbers are packed into a single string rather than a list. Split it
        /// on the separator the server uses before matching one branch.
        /// </summary>
        public string related_branch_nos { get; set; }
    }

    /// <summary>
    /// 菜品私有备注
    /// </summary>
    public class DishPrivateMemoModel
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dish_no { get; set; }

        /// <summary>
        /// 备注类型
        /// </summary>
        public string memo_type { get; set; }

        /// <summary>
        /// 备注编码
        /// </summary>
        public string memo_no { get; set; }

        /// <summary>
        /// 备注名称
        /// </summary>
        public string memo_name { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal num_price { get; set; }
    }
}
