/*
 * Carries an urgent flag request for one ordered line, found by table, IntId and dish number, with
 * the operator.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionSetDishUrgent
    {
        public string TableNo { get; set; }
        public int IntId { get; set; }
        public string DishNo { get; set; }
        public string OperId { get; set; }
    }
}
