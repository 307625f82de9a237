/*
 * Carries a return request for one ordered line. OrderQty and ReturnQty are decimals, so
 * fractional amounts pass through, together with the reason, operator and password.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionReturnDish
    {
        public string TableNo { get; set; }
        public int IntId { get; set; }
        public string DishNo { get; set; }
        public decimal OrderQty { get; set; }
        public decimal ReturnQty { get; set; }
        public string Reason { get; set; }
        public string OperId { get; set; }
        public string Password { get; set; }
    }
}
