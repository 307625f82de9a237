/*
 * Defines the scan-code order passed to SendOrderToBranch: a master record with its lines in
 * Details. Properties marked JsonIgnore are left out when Newtonsoft.Json writes the object and
 * are not filled when it reads one, so only unmarked fields cross the JSON boundary. Nullable
 * numeric and date properties serialize as null when unset rather than as zero.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JalviNo.ProxyMiddleWare.Model
{
    //点单记录表
    public class ScanCodeOrderMasterModel
    {
        /// <summary>
        /// Id is a non-nullable int, so an unset order serializes with 0.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        public string branchno
        {
            get;
            set;
        }

        public string card_id
        {
            get;
            set;
        }
        /// <summary>
        /// card_remain is ignored by JSON, so a value sent in the payload is dropped on reading and
        /// this property stays null.
        /// </summary>
        [JsonIgnore]
        public Decimal? card_remain
        {
            get;
            set;
        }
        [JsonIgnore]
        public string deliverdate
        {
            get;
            set;
        }
        [JsonIgnore]
        public string dishinfo
        {
            get;
            set;
        }
        [JsonIgnore]
        public string isdownload
        {
            get;
            set;
        }
        public string memo
        {
            get;
            set;
        }
        public string openid
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an order with no operation time writes null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? operdate
        {
            get;
            set;
        }
        [JsonIgnore]
        public string orderdish_name_list
        {
            get;
            set;
        }
        [JsonIgnore]
        public string orderdish_openid_list
        {
            get;
            set;
        }
        public string orderno
        {
            get;
            set;
        }
        public string payflag
        {
            get;
            set;
        }
        [JsonIgnore]
        public string paymode
        {
            get;
            set;
        }
        /// <summary>
        /// personnum stays null when not given, unlike int_person in BarCodeOrderPayModel, which
        /// reads 0.
        /// </summary>
        public int? personnum
        {
            get;
            set;
        }
        public string shopid
        {
            get;
            set;
        }
        public string state
        {
            get;
            set;
        }
        public string tableno
        {
            get;
            set;
        }
        [JsonIgnore]
        public string tableorderno
        {
            get;
            set;
        }
        /// <summary>
        /// total_cost is a nullable decimal; null means the value was not supplied.
        /// </summary>
        public decimal? total_cost
        {
            get;
            set;
        }
        [JsonIgnore]
        public string upflag
        {
            get;
            set;
        }
        [JsonIgnore]
        public string waiterno
        {
            get;
            set;
        }
        [JsonIgnore]
        public string wxpayno
        {
            get;
            set;
        }
        /// <summary>
        /// Details is not initialised here, so it is null until assigned or read from JSON that has
        /// a Details array.
        /// </summary>
        public List<ScanCodeOrderDetailModel> Details
        {
            get;
            set;
        }
        public string billno
        {
            get;
            set;
        }
        /// <summary>
        /// paid is a plain bool, so it serializes as false when never set.
        /// </summary>
        public bool paid
        {
            get;
            set;
        }
        public string outtradeno
        {
            get;
            set;
        }

        /// <summary>
        /// reqclientIp is kept out of JSON, so it lives only on the in-memory object.
        /// </summary>
        [JsonIgnore]
        public string reqclientIp
        {
            get;
            set;
        }
        public string fastmode
        {
            get;
            set;
        }
    }
    //点单菜品详细表
    public class ScanCodeOrderDetailModel
    {
        /// <summary>
        /// Each detail line carries its own Id, billno, orderno and branch_no beside the master's,
        /// and is serialized inside the master's Details array.
        /// </summary>
        public int Id
        {
            get;
            set;
        }
        public string billno
        {
            get;
            set;
        }
        public decimal? add_suit
        {
            get;
            set;
        }
        public string branch_no
        {
            get;
            set;
        }
        public string suitflag
        {
            get;
            set;
        }
        public string item_name
        {
            get;
            set;
        }
        public string item_spec
        {
            get;
            set;
        }
        public string item_unit
        {
            get;
            set;
        }
        public string itemid
        {
            get;
            set;
        }
        public string itemno
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the master's openid, this one is JSON-ignored, so detail lines read from a
        /// payload never carry it.
        /// </summary>
        [JsonIgnore]
        public string openid
        {
            get;
            set;
        }

        public DateTime? operdate
        {
            get;
            set;
        }
        public string orderno
        {
            get;
            set;
        }
        /// <summary>
        /// ordernum, saleprice, saleprice_org and mprice are all nullable decimals, so each is null
        /// in JSON when unset.
        /// </summary>
        public decimal? ordernum
        {
            get;
            set;
        }
        public decimal? saleprice
        {
            get;
            set;
        }
        public decimal? saleprice_org
        {
            get;
            set;
        }
        public string shopid
        {
            get;
            set;
        }

        public string special
        {
            get;
            set;
        }
        public string suitno
        {
            get;
            set;
        }
        public string type
        {
            get;
            set;
        }
        public string vch_dish_memo
        {
            get;
            set;
        }

        public string message
        {
            get;
            set;
        }
        public string half
        {
            get;
            set;
        }
        public string behaviors
        {
            get;
            set;
        }

        public decimal? mprice
        {
            get;
            set;
        }
    }
}
