/*
 * Data-contract payload with two string DataMembers, PawWay and TransNo, both null until set.
 */
using System;

using System.Runtime.Serialization;


namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class SettleAccountMobilePayVerification
    {
        [DataMember]
        public string PawWay { get; set; }
        [DataMember]
        public string TransNo { get; set; }
    }
}
