using JALVINO.MobilePOS.Model.ServiceModel;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Query input for listing a guest's bills by table.
    /// </summary>
    [System.Serializable]
    public class PersonalCenterMyBill
    {
        public string TableNo { get; set; }

        public string FirstPay { get; set; }
    }

    /// <summary>
    /// One bill summary row. The amounts are already worked out by the service.
    /// </summary>
    [System.Serializable]
    public class PersonalCenterMyBillResult
    {
        public string BillNo { get; set; }

        /// <summary>
        /// "台号(牌号)"
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal Cost { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal Present { get; set; }

        /// <summary>
        /// 服务费金额
        /// </summary>
        public decimal Service { get; set; }

        /// <summary>
        /// 低消免单金额
        /// </summary>
        public decimal LowCost { get; set; }

        /// <summary>
        /// 抹零免单金额
        /// </summary>
        public decimal Blotout { get; set; }

        /// <summary>
        /// 应付金额
        /// </summary>
        public decimal NeedPayment { get; set; }

    }
}
