/*
 * Carries a call-dish request for one ordered line: table, dish number, IntId and operator.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionCallDish
    {
        public string TableNo { get; set; }
        public string DishNo { get; set; }
        public int IntId { get; set; }
        public string OperId { get; set; }
    }
}
