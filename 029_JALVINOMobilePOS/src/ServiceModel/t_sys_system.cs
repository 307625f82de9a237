/*
 * Data-contract pair of strings, sys_var_id and sys_var_value, both serialized and null until set.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_sys_system
    {

        [DataMember]
        public string sys_var_id { get; set; }

        [DataMember]
        public string sys_var_value { get; set; }

    }
}
