/*
 * Data contract for each entry in MemberDishTicketInfoResponse.Dishes, with fourteen DataMember
 * properties. It has the same member types as the first fourteen of MemberDishTicketOderdish.
 * DishNo, DishName, Spec and Num are capitalised here, and serialized names are case-sensitive, so
 * the two types do not read each other's data.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class Ticket_dishno
    {
        [DataMember]
        public int flowid { get; set; }
        [DataMember]
        public string billno { get; set; }
        [DataMember]
        public string tableno { get; set; }
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string DishNo { get; set; }
        [DataMember]
        public string DishName { get; set; }
        [DataMember]
        public string Spec { get; set; }
        [DataMember]
        public decimal Num { get; set; }
        [DataMember]
        public string suitflag { get; set; }
        [DataMember]
        public string seat { get; set; }
        [DataMember]
        public string consult { get; set; }
        [DataMember]
        public string weight { get; set; }
        /// <summary>
        /// discount is an int while Num and costamt are decimals, so only discount drops fractions.
        /// </summary>
        [DataMember]
        public int discount { get; set; }
        [DataMember]
        public decimal costamt { get; set; }
    }
}
