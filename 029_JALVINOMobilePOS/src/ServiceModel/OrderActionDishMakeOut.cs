/*
 * Carries a make-out request for one ordered line, identified by table, IntId and dish number,
 * with the operator.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionDishMakeOut
    {
        public string TableNo { get; set; }
        public int IntId { get; set; }
        public string DishNo { get; set; }
        public string OperId { get; set; }
    }
}
