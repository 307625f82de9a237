using System;
using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 账单主信息
    /// </summary>
    public class ThirdOrderMasterModel
    {
        /// <summary>
        /// Flow ID of the bill record. It is the same field name as
        /// RequestBusinessParamModel.int_flowid, which callers can filter on.
        /// </summary>
        public int int_flowid { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 账单流水号
        /// </summary>
        public string bill_no { get; set; }

        /// <summary>
        /// POS结算流水号
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal real_amt { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal received_amt { get; set; }

        /// <summary>
        /// 餐台编码
        /// </summary>
        public string table_no { get; set; }

        /// <summary>
        /// 就餐人数
        /// </summary>
        public int dinner_person_cnt { get; set; }

        /// <summary>
        /// POS机编码
        /// </summary>
        public string pos_no { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime dt_operdate { get; set; }

        /// <summary>
        /// 账单支付帐户列表
        /// </summary>
        public IEnumerable<ThirdPayDetailModel> pay_detail_list { get; set; }

        /// <summary>
        /// 账单菜品列表
        /// </summary>
        public IEnumerable<ThirdOrderDishModel> order_dish_list { get; set; }

        /// <summary>
        /// 订单下载进度
        /// (H: 有帐单 / N：无帐单)
        /// </summary>
        public string order_download_status { get; set; }
    }

    /// <summary>
    /// 账单支付帐户明细
    /// </summary>
    public class ThirdPayDetailModel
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
        /// POS结算流水号
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 流水ID
        /// </summary>
        public int flow_id { get; set; }

        /// <summary>
        /// 支付类型编码
        /// </summary>
        public string paymode_no { get; set; }

        /// <summary>
        /// 支付类型名称
        /// </summary>
        public string paymode_name { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal real_amt { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal received_amt { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime dt_operdate { get; set; }

        /// <summary>
        /// Identifier for this payment line, kept apart from flow_id. One bill can carry several
        /// payment lines, and together they make up pay_detail_list.
        /// </summary>
        public string uuid { get; set; }
    }

    /// <summary>
    /// One dish line on a settled bill. It repeats branch_no, bill_no and pay_no so the line can be
    /// matched to its master record. real_amt holds the amount due for this line, not the unit
    /// price, so dish_qty is already folded into it.
    /// </summary>
    public class ThirdOrderDishModel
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
        /// POS结算流水号
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 流水ID
        /// </summary>
        public int int_id { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dish_no { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string dish_name { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string dish_spec { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal dish_qty { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal real_amt { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime dt_operdate { get; set; }
    }
}
