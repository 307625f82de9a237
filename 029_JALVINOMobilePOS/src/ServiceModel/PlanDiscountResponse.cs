/*
 * Pairs one master record with its list of detail records as a data contract; details stays null
 * until set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [DataContract]
    [System.Serializable]
    public class PlanDiscountResponse
    {
        [DataMember]
        public Cybr_bt_project master { get; set; }

        [DataMember]
        public List<Cybr_bt_project_detail> details { get; set; }

       
    }
}
