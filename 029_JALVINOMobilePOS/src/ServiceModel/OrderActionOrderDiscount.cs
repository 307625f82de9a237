/*
 * Carries a whole-table discount with the operator. Reason is typed object, so any value can be
 * assigned to it.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionOrderDiscount
    {
        public string TableNo { get; set; }
        public decimal Discount { get; set; }
        public string OperId { get; set; }
        public Object Reason { get; set; }
    }
}
