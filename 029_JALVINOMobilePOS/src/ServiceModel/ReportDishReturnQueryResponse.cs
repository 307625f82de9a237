/*
 * One row of a dish-return report as a data contract: code, name, decimal quantity num and decimal
 * amount, serialized under their own names.
 */
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class ReportDishReturnQueryResponse
    {
        [DataMember]
        public string ch_no { get; set; }

        [DataMember]
        public string ch_name { get; set; }

        [DataMember]
        public decimal num { get; set; }

        [DataMember]
        public decimal amount { get; set; }

    }
}
