/*
 * Holds one entry of an ordered dish's make-memo data, mostly in explicit backing fields with
 * preset defaults. Because of the DataContract attribute, only six members are serialized:
 * addPrice, PadOrderKey, MakeId, MakeMemo, Qty and Type. The rest are not carried by data-contract
 * serialization. t_ipad_orderdish nests a list of these in Memos.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 点菜做法类
    /// </summary>
    [Serializable]
    [DataContract]
    public class t_ipad_order_makememo
    {
        /// <summary>
        /// Backing fields for the pass-through properties below. The accessors add no checks, so
        /// any value, null included, is stored as given.
        /// </summary>
        private int? _flowId;
        private string _iPadId;
        private int? _iPadKey;
        private string _tableNo;
        private string _dishNo;
        private string _dishSpec;
        private string _suitFlag;
        private string _suitNo;
        public int? flowId
        {
            get
            {
                return _flowId;
            }
            set
            {
                _flowId = value;
            }
        }
        public string iPadId
        {
            get
            {
                return _iPadId;
            }
            set
            {
                _iPadId = value;
            }
        }
        public int? iPadKey
        {
            get
            {
                return _iPadKey;
            }
            set
            {
                _iPadKey = value;
            }
        }
        public string tableNo
        {
            get
            {
                return _tableNo;
            }
            set
            {
                _tableNo = value;
            }
        }
        public string dishNo
        {
            get
            {
                return _dishNo;
            }
            set
            {
                _dishNo = value;
            }
        }
        public string dishSpec
        {
            get
            {
                return _dishSpec;
            }
            set
            {
                _dishSpec = value;
            }
        }

        /// <summary>
        /// Starts at 0 on construction, but a caller can still set null, so readers must handle
        /// both.
        /// </summary>
        private decimal? _dishQnty = 0;
        public decimal? dishQnty
        {
            get
            {
                return _dishQnty;
            }
            set
            {
                _dishQnty = value;
            }
        }

        private decimal? _salePrice = 0;
        public decimal? salePrice
        {
            get
            {
                return _salePrice;
            }
            set
            {
                _salePrice = value;
            }
        }

        private decimal? _addPrice = 0;
        /// <summary>
        /// The only DataMember among the price fields. DataContractSerializer does not run field
        /// initializers when it builds an instance, so a payload without addPrice leaves it null,
        /// not 0.
        /// </summary>
        [DataMember]
        public decimal? addPrice
        {
            get
            {
                return _addPrice;
            }
            set
            {
                _addPrice = value;
            }
        }

        /// <summary>
        /// Defaults to 100, unlike the other numeric fields, which start at 0. It is not a
        /// DataMember, so after data-contract deserialization it is null instead.
        /// </summary>
        private int? _int_discount = 100;
        public int? Int_discount
        {
            get
            {
                return _int_discount;
            }
            set
            {
                _int_discount = value;
            }
        }
        public string suitFlag
        {
            get
            {
                return _suitFlag;
            }
            set
            {
                _suitFlag = value;
            }
        }
        public string suitNo
        {
            get
            {
                return _suitNo;
            }
            set
            {
                _suitNo = value;
            }
        }

        /// <summary>
        /// Follows the _dishQnty pattern: 0 on construction, nullable, and not serialized.
        /// </summary>
        private decimal? _suitAddPrice = 0;
        public decimal? suitAddPrice
        {
            get
            {
                return _suitAddPrice;
            }
            set
            {
                _suitAddPrice = value;
            }
        }
        /// <summary>
        /// From here on, members are auto-properties with no backing fields or defaults, so each
        /// starts null.
        /// </summary>
        public string specPriceFlag { get; set; }
        public string seatFlag { get; set; }
        public string seatDishNo { get; set; }
        public string presentFlag { get; set; }
        public string presentOperId { get; set; }
        public string presentDishNo { get; set; }
        public string presentDishSpec { get; set; }
        public string suspendFlag { get; set; }
        public string mobileNo { get; set; }
        public string operId { get; set; }
        /// <summary>
        /// Nullable, so an unset operDate stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? operDate { get; set; }
        public string flag { get; set; }
        public string checkText { get; set; }

        /// <summary>
        /// Together with addPrice, these five make up the serialized part. PadOrderKey and Qty are
        /// non-nullable and read as 0 when absent.
        /// </summary>
        [DataMember]
        public int PadOrderKey { get; set; }

        [DataMember]
        public string MakeId { get; set; }

        [DataMember]
        public string MakeMemo { get; set; }

        [DataMember]
        public decimal Qty { get; set; }

        [DataMember]
        public string Type { get; set; }
    }
}
