/*
 * Data contract with four string DataMember properties. Each is serialized under its exact
 * property name, so renaming one changes the serialized form.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class HqServerLoginInfo
    {
        [DataMember]
        public String vch_servername { get; set; }
        [DataMember]
        public String vch_database { get; set; }
        [DataMember]
        public String vch_logId { get; set; }
        [DataMember]
        public String vch_logpass { get; set; }
    }
}
