/*
 * Asks to print a table's bill, with the operator and a PrintType string.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionPrintBill
    {
        public string TableNo { get; set; }
        public string OperId { get; set; }
        public string PrintType { get; set; }
    }
}
