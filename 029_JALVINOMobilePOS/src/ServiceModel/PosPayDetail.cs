namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Payment line in the POS wire format. Example for the amount fields: a 30 bill paid with a 50
    /// note has a realamount of 30, a face of 50 and change of 20.
    /// </summary>
    public class PosPayDetail
    {
        #region Properties

        /// <summary>
        /// 账单号
        /// </summary>
        public string ch_billno { get; set; }

        /// <summary>
        /// 付款方式号
        /// </summary>
        public string ch_paymodeno { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal num_rate { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal num_payamount { get; set; }

        /// <summary>
        /// 现金付款时收银员找给客人的钱，不包含非现金付款找的钱，此项目一般用于统计
        /// </summary>
        public decimal num_change { get; set; }

        /// <summary>
        /// 外币默认为0
        /// </summary>
        public decimal num_change_rmb { get; set; }

        /// <summary>
        /// 收银时收银员抹掉的金额
        /// </summary>
        public decimal num_amount_diff { get; set; }

        /// <summary>
        /// 包含找零（找外币也算在现金里）的总收款金额
        /// </summary>
        public decimal num_realamount { get; set; }

        /// <summary>
        /// 面额，num_realamount总收款金额中包含找零的面值金额。比如客人给了50块，实际账单为30块，那么需要找零20，这个时候整单金额30块就是num_realamount，而此项目找零的面码值情况下为50，整单找零的面码值为20。
        /// </summary>
        public decimal num_face { get; set; }

        /// <summary>
        /// 凭证券号
        /// </summary>
        public string vch_voucherno { get; set; }

        /// <summary>
        /// 消费前剩余余额
        /// </summary>
        public decimal num_card_remain { get; set; }

        /// <summary>
        /// 消费前余分
        /// </summary>
        public decimal num_card_point { get; set; }

        /// <summary>
        /// 使用积分
        /// </summary>
        public decimal num_point { get; set; }

        /// <summary>
        /// 部门号
        /// </summary>
        public string ch_hqflag { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string vch_operID { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public string dt_operdate { get; set; }

        /// <summary>
        /// 操作机器名
        /// </summary>
        public string vch_computer { get; set; }

        /// <summary>
        /// 红冲错单标记
        /// </summary>
        public string ch_errordeal { get; set; }

        /// <summary>
        /// 会员积分操作状态
        /// </summary>
        public string ch_pointstatus { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 当前卡号
        /// </summary>
        public string vch_cardno { get; set; }

        /// <summary>
        /// POS付款号
        /// </summary>
        public string vch_no { get; set; }

        /// <summary>
        /// 凭证券名
        /// </summary>
        public string vch_vouchername { get; set; }

        /// <summary>
        /// 支付宝消费标志Token
        /// </summary>
        public string vch_alitoken { get; set; }

        /// <summary>
        /// 楼宇副餐记录状态
        /// </summary>
        public string ch_state { get; set; }

        /// <summary> 
        /// 脱机状态下挂起标记，收银不使用该字段
        /// </summary>
        public int int_count { get; set; }

        /// <summary>
        /// 离线微信消费标记
        /// </summary>
        public string ch_offline_wxpayflag { get; set; }
        #endregion//End of Properties
    }
}
