/*
 * Data-contract row for one ordered dish in which every member is a DataMember, so all fields are
 * kept through serialization. It nests make-memo entries in Memos and materials in Materials, and
 * also carries name, unit and state strings. Neither list is created here, so both stay null until
 * assigned. Within Memos, only six members of each entry survive data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_ipad_orderdish
    {

        /// <summary>
        /// Non-nullable here, while t_ipad_order_makememo declares flowId as int?, so an unset
        /// value reads as 0 on this type.
        /// </summary>
        [DataMember]
        public int flowId { get; set; }

        [DataMember]
        public string iPadId { get; set; }

        [DataMember]
        public int? iPadKey { get; set; }

        [DataMember]
        public string tableNo { get; set; }

        [DataMember]
        public string dishNo { get; set; }

        [DataMember]
        public string dishSpec { get; set; }

        /// <summary>
        /// These quantity and price members are nullable and have no defaults, unlike the 0 and 100
        /// starting values in t_ipad_order_makememo.
        /// </summary>
        [DataMember]
        public decimal? dishQnty { get; set; }

        [DataMember]
        public decimal? salePrice { get; set; }

        [DataMember]
        public decimal? addPrice { get; set; }

        [DataMember]
        public int? Int_discount { get; set; }

        [DataMember]
        public string suitFlag { get; set; }

        [DataMember]
        public string suitNo { get; set; }

        [DataMember]
        public decimal? suitAddPrice { get; set; }

        [DataMember]
        public string specPriceFlag { get; set; }

        [DataMember]
        public string seatFlag { get; set; }

        [DataMember]
        public string seatDishNo { get; set; }

        [DataMember]
        public string presentFlag { get; set; }

        [DataMember]
        public string presentOperId { get; set; }

        [DataMember]
        public string presentDishNo { get; set; }

        [DataMember]
        public string presentDishSpec { get; set; }

        [DataMember]
        public string suspendFlag { get; set; }

        [DataMember]
        public string mobileNo { get; set; }

        [DataMember]
        public string operId { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays null instead of DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? operDate { get; set; }

        [DataMember]
        public string flag { get; set; }

        [DataMember]
        public string checkText { get; set; }

        [DataMember]
        public string PresentReason { get; set; }
        /// <summary>
        /// 设置点菜做法字段
        /// </summary>
        [DataMember]
        public IList<t_ipad_order_makememo> Memos { get; set; }
        /// <summary>
        /// 设置点菜配料信息
        /// </summary>
        [DataMember]
        public IList<t_ipad_material_info> Materials { get; set; }

        [DataMember]
        public string dishName { get; set; }

        [DataMember]
        public string unitNo { get; set; }

        [DataMember]
        public string unitName { get; set; }

        [DataMember]
        public string dishState { get; set; }

        /// <summary>
        /// GetWeight_flag and DoubleUnit_flag are strings, not booleans, and this type does not
        /// restrict their values.
        /// </summary>
        [DataMember]
        public string GetWeight_flag { get; set; }

        [DataMember]
        public string DoubleUnit_flag { get; set; }
    }
}
