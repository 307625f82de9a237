/*
 * Asks for a table's ordered dishes, with a FirstPay string.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionGetOrderDishes
    {
        public string TableNo { get; set; }
        public string FirstPay { get; set; }
    }
}
