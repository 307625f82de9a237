namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Pay master in the POS wire format. Most amounts here are int and lose cents, while cost and
    /// discount are decimal; converting from CheckoutMasterModel must account for this.
    /// </summary>
    public class PosPayMaster
    {
        /// <summary>
        /// 账单号
        /// </summary>
        public string ch_billno { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        public string ch_tableno { get; set; }

        /// <summary>
        /// 消费额
        /// </summary>
        public decimal num_cost { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal num_discount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public int num_present { get; set; }

        /// <summary>
        /// 服务费 num_service 不用于POS端的数据
        /// </summary>
        public int num_service { get; set; }

        /// <summary>
        /// 【total 算法：总消费 - 总赠送  - 总折扣-   抹零 - 优惠  （全局优惠、小账优惠、折扣优惠）】
        /// 全局优惠
        /// </summary>
        public int num_low { get; set; }

        /// <summary>
        /// 付款折扣
        /// </summary>
        public int num_pay_discount { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string ch_state { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string vch_operID { get; set; }

        /// <summary>
        /// 操作日期--yyyy-MM-dd格式
        /// </summary>
        public string dt_operdate { get; set; }

        /// <summary>
        /// 取消标记
        /// </summary>
        public string vch_cancel { get; set; }

        /// <summary>
        /// 取消时间--yyyy-MM-dd格式
        /// </summary>
        public string dt_cancel { get; set; }

        /// <summary>
        /// 赠菜金额
        /// </summary>
        public int num_gift { get; set; }

        /// <summary>
        /// 发票金额
        /// </summary>
        public int num_invoice { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string ch_bustype { get; set; }

        /// <summary>
        /// 赠菜标记
        /// </summary>
        public string ch_giftflag { get; set; }

        /// <summary>
        /// 已传后台标记
        /// </summary>
        public string ch_upflag { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string vch_memberno { get; set; }

        /// <summary>
        /// 挂账单标记联系单位编码-rr
        /// </summary>
        public string ch_hq { get; set; }

        /// <summary>
        /// 挂账联系人-rr
        /// </summary>
        public string vch_memberno_hang { get; set; }

        /// <summary>
        /// 分操作用
        /// </summary>
        public string ch_billno_kc { get; set; }

        /// <summary>
        /// 并单前单号（同一桌安全退出账单）
        /// </summary>
        public string ch_unpayno { get; set; }

        /// <summary>
        /// 锅底菜--原始卡扣余额（重量）
        /// </summary>
        public string card_amt_txt_org { get; set; }

        /// <summary>
        /// 锅底菜--原始卡扣余额（次数）
        /// </summary>
        public int card_amt_num_org { get; set; }

        /// <summary>
        /// 锅底菜--最终卡扣余额（重量）
        /// </summary>
        public string card_amt_txt_aft { get; set; }

        /// <summary>
        /// 锅底菜--最终卡扣余额（次数）
        /// </summary>
        public int card_amt_num_aft { get; set; }

        /// <summary>
        /// 操作电脑
        /// </summary>
        public string vch_computer { get; set; }

        /// <summary>
        /// 快餐是否在开场时已取记录
        /// </summary>
        public string ch_kcFlag { get; set; }
    }
}
