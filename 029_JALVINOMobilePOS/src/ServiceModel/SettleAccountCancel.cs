/*
 * Serializable holder of three public string fields, with no properties or defaults.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class SettleAccountCancel
    {
        public string billNo;
        public string tableNo;
        public string optId;
    }
}
