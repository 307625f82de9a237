/*
 * Carries a weight confirmation for one ordered line, found by table and IntId. It holds the
 * decimal Weight, the operator, and a list of materials, each with a number, a decimal amount and
 * an AddFlag.
 */
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionConfirmWeight
    {
        public string TableNo { get; set; }
        public int IntId { get; set; }
        public decimal Weight { get; set; }
        public string OperId { get; set; }
        public IList<ConfirmWeightOriginalMaterial> OriginalMaterials { get; set; }
    }

    [Serializable]
    public class ConfirmWeightOriginalMaterial
    {
        public string MaterialNo { get; set; }
        public decimal Num { get; set; }
        public string AddFlag { get; set; }
    }
}
