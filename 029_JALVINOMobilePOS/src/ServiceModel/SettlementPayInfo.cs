/*
 * Seven decimal DataMembers added on top of GeneralSqlRetItem, each defaulting to 0. No relation
 * among them is computed here, so receivable holds only what the producer stored, not a derived
 * sum.
 */
using System;

using System.Runtime.Serialization;


namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class SettlementPayInfo : GeneralSqlRetItem
    {
        [DataMember]
        public decimal cost { get; set; }

        [DataMember]
        public decimal discount { get; set; }

        [DataMember]
        public decimal present { get; set; }

        [DataMember]
        public decimal service { get; set; }

        [DataMember]
        public decimal lowcost { get; set; }

        [DataMember]
        public decimal blotout { get; set; }

        [DataMember]
        public decimal receivable { get; set; }

    }
}
