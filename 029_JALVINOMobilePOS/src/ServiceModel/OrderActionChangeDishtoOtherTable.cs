/*
 * Carries a move from a source table to a destination table. DishInfo is a single string, sent
 * together with the operator and PrintFlag.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionChangeDishToOtherTable
    {
        public string SourceTableNo { get; set; }
        public string DestinationTableNo { get; set; }
        public string DishInfo { get; set; }
        public string OperId { get; set; }
        public string PrintFlag { get; set; }
    }
}
