using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 订单确认提交入参
    /// </summary>
    public class ThirdConfirmOrderParamModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 账单流水号
        /// </summary>
        public string bill_no { get; set; }

        /// <summary>
        /// 餐台编码
        /// </summary>
        public string table_no { get; set; }

        /// <summary>
        /// 就餐人数
        /// </summary>
        public int dinner_person { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string member_no { get; set; }

        /// <summary>
        /// 外部编号
        /// </summary>
        public string uid { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string note { get; set; }

        /// <summary>
        /// 菜品清单
        /// </summary>
        public List<ThirdConfirmOrderDishModel> dish_lst { get; set; }
    }
}
