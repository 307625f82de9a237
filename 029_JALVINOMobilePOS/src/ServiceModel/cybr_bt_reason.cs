/*
 * Data contract of two string DataMembers, vch_reason and vch_type, serialized under those exact
 * names.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class cybr_bt_reason
    {
        [DataMember]
        public string vch_reason { get; set; }
        [DataMember]
        public string vch_type { get; set; }
    }
}
