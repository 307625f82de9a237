/*
 * Carries one ticket row as a data contract. Each property is a DataMember without a Name, so its
 * snake_case property name is also its serialized name. num_faceamt is the only decimal.
 */
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class PayTicketQuery
    {
        [DataMember]
        public string ch_genticketno { get; set; }

        [DataMember]
        public string ch_ticketname { get; set; }

        [DataMember]
        public decimal num_faceamt { get; set; }

        [DataMember]
        public string ch_validflag { get; set; }

        [DataMember]
        public string ch_controlflag { get; set; }

        [DataMember]
        public string ch_prefix_code { get; set; }

    }
}
