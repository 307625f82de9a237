using System;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 门店菜品沽清及解沽-响应模型
    /// </summary>
    public class ThirdDishWarnModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dish_no { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string dish_spec { get; set; }

        /// <summary>
        /// 设置数量
        /// </summary>
        public decimal num_warn { get; set; }

        /// <summary>
        /// 已售数量
        /// </summary>
        public decimal num_sale { get; set; }

        /// <summary>
        /// 可售数量
        /// </summary>
        public decimal num_awoke { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 有效开始时间
        /// </summary>
        public DateTime dt_begin { get; set; }

        /// <summary>
        /// 有效截止时间
        /// </summary>
        public DateTime dt_end { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string note { get; set; }
    }

}
