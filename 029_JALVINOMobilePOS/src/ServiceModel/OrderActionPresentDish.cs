/*
 * Carries a present action for one ordered line, identified by table, IntId and dish number, with
 * PresentFlag, operator and a plain-text Memo.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionPresentDish
    {
        public string TableNo { get; set; }
        public int IntId { get; set; }
        public string DishNo { get; set; }
        public string PresentFlag { get; set; }
        public string OperId { get; set; }
        public string Memo { get; set; }
    }
}
