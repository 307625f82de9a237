/*
 * Carries a call request for a whole table, with the operator id.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionCallTable
    {
        public string TableNo { get; set; }
        public string OperId { get; set; }
    }
}
