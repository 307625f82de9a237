/*
 * Data-contract record of three strings; all three are DataMembers, so each one is included when
 * the type is serialized.
 */
using System;

using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_hq_branch_info
    {

        [DataMember]
        public string ch_branchno { get; set; }

        [DataMember]
        public string vch_company { get; set; }

        [DataMember]
        public string vch_androidname { get; set; }

    }
}
