/*
 * Supplies fixed RSA key settings and plain data classes that carry payment request and result
 * values as string, int and list properties. Only WxReturnToProduct has behaviour: its constructor
 * gives most strings a non-null starting value, and its operation-kind enum property copies its
 * name into a companion string property.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

using System.Collections.Generic;

using Newtonsoft.Json;

namespace DalreVo
{
    /// <summary>
    /// Each getter returns a constant, so callers get the same index, Base64 public key text and
    /// charset name on every call.
    /// </summary>
    class RsaPublicKeyInfo
    {

        static internal string GetRsaIndex() { return "20190327"; }
        static internal string GetRsaPublicKey() { return "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQC000ZDMB+VvekIYHDJEJpTYgKDhpNopJRnq+lvucF7bV1fKRpLc3zDxBvdwQSRMfhi/uKarDULKD9bLVDXv+TYxLaPqZ2k+W8ALsdlOXOIBBSzTQPQh4VSYgChXuiyt83uOi1w0YAjG4W5XQzJvWkU4SJM6QZ83gqmrIqH+A9/WwIDAQAB"; }
        static internal string GetRsaCharset() { return "UTF-8"; }
    }

    public class TestBeforePay
    {
        public string req_time { get; set; }
        public string rsp_time { get; set; }

    }

    public class wx_goods_master
    {
        public string receipt_id { get; set; }
        /// <summary>
        /// The class declares no constructor, so this list stays null until a caller assigns it.
        /// </summary>
        public List<wx_goods_detail> goods_detail { get; set; }
    }

    public class WxReturnToProduct
    {
        public WxReturnToProduct()
        {
            code_url = "";
            out_refund_no = "";
            refund_id = "";
            out_trade_no = "";
            transaction_id = "";
            time_end = "";
            // Uses local time down to milliseconds, giving a 17-digit string: four year digits,
            // then two each for month, day, hour, minute and second, then three for milliseconds.
            auth_code = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
            qr_code_img_full_name = "";
            trade_state = "";
            return_code = "";
            return_msg = "";
            result_code = "";
            err_code = "";
            err_code_des = "";
            downloadbill_rst = "";
            mweb_url = "";
            openid = "";
            sub_openid = "";
        }
        public int wxpay_tradeflag { get; set; }
        public string code_url { get; set; }
        public string out_refund_no { get; set; }
        public string refund_id { get; set; }
        public string out_trade_no { get; set; }
        public string transaction_id { get; set; }
        public int total_fee { get; set; }

       private PayClientOperType  _PayClientOperType;
        /// <summary>
        /// Starts as the name of the Common member, so the string has a value even before the enum
        /// setter runs.
        /// </summary>
        private string _PayCliOperType = DalreVo.PayClientOperType.Common.ToString();
        public PayClientOperType PayClientOperType
        {
            get { return _PayClientOperType; }
            // Writing the enum also overwrites PayCliOperType with its name, so Common becomes the
            // text "Common"; writing PayCliOperType directly leaves the enum field unchanged.
            set
            {
                _PayClientOperType = value;
                this.PayCliOperType=_PayClientOperType.ToString();
            }
        }
        
        public string PayCliOperType
        {
            get { return _PayCliOperType; }
            set { _PayCliOperType = value; }
        
        }
        public string time_end { get; set; }
        public string auth_code { get; set; }
        public string qr_code_img_full_name { get; set; }
        public string trade_state { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }

        public string result_code { get; set; }
        public string err_code { get; set; }
        public string err_code_des { get; set; }

        public string downloadbill_rst { get; set; }
        public string mweb_url { get; set; }

        /// <summary>
        /// The constructor does not set these five, so they stay null until assigned, while
        /// wxpay_tradeflag and total_fee start at zero.
        /// </summary>
        public string appid { get; set; }
        public string mch_id { get; set; }
        public string sub_mch_id { get; set; }
        public string authinfo { get; set; }
        public string expires_in { get; set; }
        public string openid { get; set; }
        public string sub_openid { get; set; }

    }


}
