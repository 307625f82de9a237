/*
 * Groups a settlement's data: three lists of t_u_tmp_* rows plus one SettlementPayInfo. Nothing is
 * created here, so every member is null until assigned.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class SettlementInfo
    {
        [DataMember]
        public List<t_u_tmp_orderdish> dish { get; set; }

        [DataMember]
        public List<t_u_tmp_orderdish_print_memo> cpmemo { get; set; }

        [DataMember]
        public List<t_u_tmp_orderdish_material_info> material { get; set; }

        [DataMember]
        public SettlementPayInfo feeInfo { get; set; }

    }
}
