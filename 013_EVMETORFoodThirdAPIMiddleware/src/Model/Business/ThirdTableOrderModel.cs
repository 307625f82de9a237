using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 获取台位信息及订单信息
    /// </summary>
    public class ThirdTableOrderModel
    {
        /// <summary>
        /// Table status together with its current order. Details holds one entry per dish line from
        /// the point-of-sale. Each entry also carries its own issuccess and ret_message, so a
        /// failure is reported per line rather than once for the whole table.
        /// </summary>
        public string branch_no { get; set; }

        public string table_no { get; set; }

        public string bill_no { get; set; }

        public string table_status { get; set; }

        public decimal num_cost { get; set; }

        public List<ThirdReturnOrderDetailInfo> Details { get; set; }
    }

    /// <summary>
    /// One line of a table order returned by the point-of-sale. issuccess and ret_message report
    /// the outcome for this line. When a line reports an error, ch_billno is empty, as its doc
    /// comment says.
    /// </summary>
    public class ThirdReturnOrderDetailInfo
    {
        /// <summary>
        /// This is a string flag, not a bool, so compare it against the text value the
        /// point-of-sale sends.
        /// </summary>
        public string issuccess { get; set; }
        
        public string ret_message { get; set; }

        #region POS专用属性结果

        /// <summary>
        /// 账单编号（正常账单其值等同主机中的账单号、返回错误信息的账单号则值为空）
        /// </summary>
        public string ch_billno { get; set; }

        /// <summary>
        /// 账单中加菜时的台号，（碰台的情况下加菜时的目标台号）
        /// </summary>
        public string ch_tableno { get; set; }

        /// <summary>
        ///  菜品编号 
        /// </summary>
        public string ch_dishno { get; set; }

        /// <summary>
        /// 菜品名称 
        /// </summary>
        public string ch_dishname { get; set; }

        /// <summary>
        /// 套菜编号 
        /// </summary>
        public string ch_seriesno { get; set; }

        /// <summary>
        /// 套菜名称
        /// </summary>
        public string vch_seriesname { get; set; }

        /// <summary>
        /// 菜品规格 
        /// </summary>
        public string vch_spec { get; set; }

        /// <summary>
        /// 菜品类型编号 
        /// </summary>
        public string ch_typeno { get; set; }

        /// <summary>
        /// 菜品类型名称 
        /// </summary>
        public string vch_typename { get; set; }

        /// <summary>
        /// 菜品数量 
        /// </summary>
        public decimal num_num { get; set; }

        /// <summary>
        /// 菜品单价 
        /// </summary>
        public decimal num_price { get; set; }

        /// <summary>
        /// 菜品加价 
        /// </summary>
        public decimal num_price_add { get; set; }

        /// <summary>
        /// 现折扣 
        /// </summary>
        public decimal int_discount { get; set; }

        /// <summary>
        /// 菜品总价（折算后金额）
        /// </summary>
        public decimal num_amt { get; set; }

        /// <summary>
        /// 菜品总价（原价）
        /// </summary>
        public decimal num_amt_org { get; set; }

        /// <summary>
        /// 菜品备注 
        /// </summary>
        public string dishmemo { get; set; }

        /// <summary>
        /// 就餐人数
        /// </summary>
        public int int_person { get; set; }

        /// <summary>
        /// 账单备注 
        /// </summary>
        public string vch_billmemo { get; set; }

        /// <summary>
        /// 账单类型 
        /// 食堂账单:食堂ty:餐饮账单:餐饮xw:台位分析
        /// </summary>
        public string ch_type { get; set; }

        /// <summary>
        /// 最后点菜时间
        /// </summary>
        public string kd_date { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal present_amt { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public int int_id { get; set; }

        /// <summary>
        /// 菜品时间序列化编码
        /// </summary>
        public int int_flowid_tmp { get; set; }

        /// <summary>
        /// 是否免"+",内容为1表示免"+" 
        /// </summary>
        public string ch_consult { get; set; }

        /// <summary>
        /// 优惠方案信息列表
        /// </summary>
        public string disfav { get; set; }

        /// <summary>
        /// 是否打折 ，1表示打折 
        /// </summary>
        public bool iscanusedishticket { get; set; }

        /// <summary>
        /// 付款流水号 
        /// </summary>
        public string payno { get; set; }

        /// <summary>
        /// 必点菜
        /// </summary>
        public bool dish_must { get; set; }

        /// <summary>
        /// 加收菜品可收的金额
        /// </summary>
        public string ticket_amt { get; set; }

        /// <summary>
        /// Set-dish flag for the line. It corresponds to suitflag on ThirdConfirmOrderDishModel.
        /// </summary>
        public string ch_suitflag { get; set; }

        /// <summary>
        /// 是否允许会员价使用 如果为1 则代表不能用
        /// </summary>
        public int vipcannotpay { get; set; }

        #endregion
    }
}
