/*
 * One row of a checkout report as a data contract: a code and name, a decimal num and amount, and
 * a decimal face, serialized under their own names.
 */
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class ReportCheckoutQueryResponse
    {
        [DataMember]
        public string ch_no { get; set; }

        [DataMember]
        public string ch_name { get; set; }

        [DataMember]
        public decimal num { get; set; }

        [DataMember]
        public decimal amount { get; set; }

        [DataMember]
        public decimal face { get; set; }
    }
}
