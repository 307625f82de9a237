/*
 * Data-contract record of three strings. vch_explain lacks DataMember, so DataContractSerializer
 * leaves it out and sends only vch_parameter and vch_value.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_m_parameter
    {

        [DataMember]
        public string vch_parameter { get; set; }

        [DataMember]
        public string vch_value { get; set; }

                public string vch_explain { get; set; }
      
    }
}
