/*
 * Bundles one master bill record with its dish lines and pay lines as a data contract; both lists
 * stay null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class PrintBillDataQueryResponse
    {
        [DataMember]
        public BusinessBillQueryResponse master { get; set; }

        [DataMember]
        public List<BusinessBillQueryDishDetail> dishes { get; set; }

        [DataMember]
        public List<BusinessBillQueryPayDetail> payes { get; set; }
    }
}
