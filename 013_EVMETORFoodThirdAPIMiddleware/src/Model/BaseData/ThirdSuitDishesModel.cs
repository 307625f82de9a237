using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 套菜信息响应
    /// </summary>
    public class ThirdSuitDishesModel
    {
        /// <summary>
        /// One row per component dish of a set meal. The set-level fields repeat on every row, so a
        /// set with three dishes gives three rows. Group rows by suit_no to rebuild a
        /// ThirdSuitInfoModel with its suit_details.
        /// </summary>
        public int int_flowid { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 套菜编码
        /// </summary>
        public string suit_no { get; set; }

        /// <summary>
        /// 套菜名称
        /// </summary>
        public string suit_name { get; set; }

        /// <summary>
        /// 套菜是菜品单位编码
        /// </summary>
        public string suit_unit_no { get; set; }

        /// <summary>
        /// 套菜是菜品单位名称
        /// </summary>
        public string suit_unit_name { get; set; }

        /// <summary>
        /// 套菜销售价
        /// </summary>
        public decimal suit_sale_price { get; set; }

        /// <summary>
        /// 套菜原价
        /// </summary>
        public decimal suit_original_price { get; set; }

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
        /// 菜品数量
        /// </summary>
        public decimal num_num { get; set; }

        /// <summary>
        /// 菜品加价
        /// </summary>
        public decimal num_price_add { get; set; }

        /// <summary>
        /// group_id is declared as a decimal, not an int, while ThirdSuitDetailGroupModel.id is an
        /// int. Convert the value before comparing the two.
        /// </summary>
        public decimal group_id { get; set; }

        public string is_default { get; set; }

        /// <summary>
        /// Group data arrives here as one string. ThirdSuitDetailGroupModel is the structured form,
        /// with id, group name, order_num and change_num.
        /// </summary>
        public string group_info { get; set; }
    }

    /// <summary>
    /// One choice group within a set meal. It holds an int id, the group name, order_num and
    /// change_num.
    /// </summary>
    public class ThirdSuitDetailGroupModel
    {
        public int id { get; set; }
        public decimal change_num { get; set; }
        public decimal order_num { get; set; }
        public string group_name { get; set; }
    }

    /// <summary>
    /// Set meal with its component dishes nested in suit_details. GetDishSuitList returns this
    /// shape, not the flat ThirdSuitDishesModel rows.
    /// </summary>
    public class ThirdSuitInfoModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 套菜编码
        /// </summary>
        public string suit_no { get; set; }

        /// <summary>
        /// 套菜名称
        /// </summary>
        public string suit_name { get; set; }

        /// <summary>
        /// 套菜是菜品单位编码
        /// </summary>
        public string suit_unit_no { get; set; }

        /// <summary>
        /// 套菜是菜品单位名称
        /// </summary>
        public string suit_unit_name { get; set; }

        /// <summary>
        /// 套菜销售价
        /// </summary>
        public decimal suit_sale_price { get; set; }

        /// <summary>
        /// 套菜原价
        /// </summary>
        public decimal suit_original_price { get; set; }

        /// <summary>
        /// 套菜菜品组成列表
        /// </summary>
        public IEnumerable<ThirdSuitDetailsModel> suit_details { get; set; }
    }

    /// <summary>
    /// 所属套菜明细响应
    /// </summary>
    public class ThirdSuitDetailsModel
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
        /// 菜品数量
        /// </summary>
        public decimal num_num { get; set; }

        /// <summary>
        /// 菜品加价
        /// </summary>
        public decimal num_price_add { get; set; }

        /// <summary>
        /// These group fields match ThirdSuitDetailGroupModel, flattened onto each component dish.
        /// Dishes that share a group_id belong to the same choice group.
        /// </summary>
        public string is_default { get; set; }

        public decimal group_id { get; set; }

        public string group_name { get; set; }

        public decimal order_num { get; set; }

        public decimal change_num { get; set; }
    }
}
