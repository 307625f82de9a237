/*
 * Request data for a member discount on a bill. billno and tableno pick the target, the middle
 * members carry member, pricing and operator settings, and TicketDishes attaches dishno_Ticket
 * entries. Every property is a [DataMember] with no logic or default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 会员折扣
    /// </summary>
    [Serializable]
    [DataContract]
    public class DisCountsMember
    {
        /// <summary>
        /// billno and tableno are serialized as given; neither is checked or defaulted here.
        /// </summary>
        [DataMember]
        public string billno { get; set; }
        [DataMember]
        public string tableno { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        [DataMember]
        public string as_memberno { get; set; }

        /// <summary>
        /// Y/N
        /// </summary>
        [DataMember]
        public string as_hqflag { get; set; }

        /// <summary>
        /// 类型编码
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }

        /// <summary>
        /// 会员折扣(1=九折，2=自定义)
        /// </summary> 
        [DataMember]
        public string ch_attribute { get; set; }

        /// <summary>
        /// 会员优惠比例Y/N
        /// </summary>
        [DataMember]
        public string ch_favourable { get; set; }

        /// <summary>
        /// 价格体系,1=普通价格,2=特价价格,3=会员价
        /// </summary>
        [DataMember]
        public string ch_pricekind { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
        [DataMember]
        public int int_discount { get; set; }

        /// <summary>
        /// 优惠编号
        /// </summary>
        [DataMember]
        public string ch_projectno { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember]
        public string operId { get; set; }

        /// <summary>
        /// device is passed through as a plain string, as in the other discount request types in
        /// this namespace.
        /// </summary>
        [DataMember]
        public string device { get; set; }

        /// <summary>
        /// No constructor creates this list, so TicketDishes stays null until the caller assigns
        /// it.
        /// </summary>
        [DataMember]
        public IList<dishno_Ticket> TicketDishes { get; set; }
    }
}
