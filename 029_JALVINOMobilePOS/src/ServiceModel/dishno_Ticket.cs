/*
 * Serializable entry listed by DisCountsMember.TicketDishes; its five members are plain data, with
 * amt the only decimal.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 单品券
    /// </summary>
    [Serializable]
    [DataContract]
    public class dishno_Ticket
    {
        [DataMember]
        public string dishfavno { get; set; }

        [DataMember]
        public int int_id { get; set; }

        /// <summary>
        /// With no Name set on [DataMember], the property name itself is the serialized name, so
        /// renaming it changes the data contract.
        /// </summary>
        [DataMember]
        public string tickey_type { get; set; }

        [DataMember]
        public decimal amt { get; set; }

        [DataMember]
        public int flowid { get; set; }
    }
}
