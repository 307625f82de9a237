using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Pairs one dish number with its introduction text; both stay null when absent.
    /// </summary>
    [Serializable]
    [DataContract]
    public class t_ipad_dish_introduction
    {

        [DataMember]
        public string dishNo { get; set; }

        [DataMember]
        public string introduction { get; set; }
    }
}
