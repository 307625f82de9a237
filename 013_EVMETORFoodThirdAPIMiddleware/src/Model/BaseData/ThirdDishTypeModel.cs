using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 菜品分类信息响应
    /// </summary>
    public class ThirdDishTypeModel
    {
        /// <summary>
        /// 菜品大类编码
        /// </summary>
        public string dish_large_type_no { get; set; }

        /// <summary>
        /// 菜品大类名称
        /// </summary>
        public string dish_large_type_name { get; set; }

        /// <summary>
        /// 菜品小类信息
        /// </summary>
        public IEnumerable<ThirdDishSmallTypeModel> small_type_list { get; set; }
    }

    /// <summary>
    /// 菜品小类信息响应
    /// </summary>
    public class ThirdDishSmallTypeModel
    {
        /// <summary>
        /// 菜品大类编码
        /// </summary>
        public string dish_large_type_no { get; set; }

        /// <summary>
        /// 菜品小类编码
        /// </summary>
        public string dish_small_type_no { get; set; }

        /// <summary>
        /// 菜品小类名称
        /// </summary>
        public string dish_small_type_name { get; set; }
    }
}
