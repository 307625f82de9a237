/*
 * Data-contract material row with int_id and four strings. SettlementInfo holds a list of these,
 * and all five members are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_u_tmp_orderdish_material_info
    {

        [DataMember]
        public int int_id { get; set; }

        [DataMember]
        public string ch_materialno { get; set; }

        [DataMember]
        public string vch_materialname { get; set; }

        [DataMember]
        public string ch_material_unitno { get; set; }

        [DataMember]
        public string ch_addflag { get; set; }

    }
}
