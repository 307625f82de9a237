/*
 * Data contract pairing ch_hqflag and ch_memberno with one decimal num_amt, so it extends the
 * members of MemberQueryDepositFlow by a single amount.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositOther
    {
        [DataMember]
        public string ch_hqflag { get; set; }
        [DataMember]
        public string ch_memberno { get; set; }
        [DataMember]
        public decimal num_amt { get; set; }
    }
}
