/*
 * Declares the request objects for WeChat takeaway, scan-code ordering and table-booking
 * operations: queries, cancellations or returns, saves, dispatch and bill clearing. Each class is
 * a Serializable bag of strings with no methods. Every value, states and identifiers included,
 * travels as text, so parsing and checking happen in whatever receives it. Keys such as
 * ch_billno_qu, ch_billno and ch_bookno recur across the related classes.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 微信外卖订单查询
    /// </summary>
    [Serializable]
    public class WXOrderTogoQuery
    {
        /// <summary>
        /// WXOrderTogoQuery and WXOrderScanCodeQuery share ch_orderno, mobile and state. The
        /// scan-code version adds ch_tableno, so the two shapes differ.
        /// </summary>
        public string ch_orderno { set; get; }
        public string mobile { get; set; }
        public string state { get; set; }
    }
    /// <summary>
    /// 微信外卖查询
    /// </summary>
    [Serializable]
    public class WXOrderTogoQueryEx
    {
        public string adt1 { get; set; }
        public string adt2 { get; set; }
        public string ch_state { get; set; }
    }
    /// <summary>
    /// 外卖退单
    /// </summary>
    [Serializable]
    public class WXOrderTogoReturn1
    {
        /// <summary>
        /// WXOrderTogoReturn1 carries the bill, operator, reason and device values of
        /// WXOrderTogoReturn2, plus order, payment, member and state values. Those extra values
        /// cannot be sent through Return2.
        /// </summary>
        public string ch_billno_qu { get; set; }
        public string ch_orderno { get; set; }
        public string vch_operID { get; set; }
        public string reason { get; set; }
        public string device { get; set; }

        public string ch_payflag { get; set; }
        public string ch_paymode { get; set; }
        public string ch_memberno { get; set; }
        public string state { get; set; }
    }
    /// <summary>
    /// 外卖退单
    /// </summary>
    [Serializable]
    public class WXOrderTogoReturn2
    {
        public string ch_billno_qu { get; set; }
        public string vch_operID { get; set; }
        public string reason { get; set; }
        public string device { get; set; }
    }
    /// <summary>
    /// 保存微信外卖明细
    /// </summary>
    [Serializable]
    public class WXOrderTogoSave
    {
        /// <summary>
        /// This class and the other save, order, send-out and clear types expose public fields
        /// rather than properties. Reflection-based code that reads only properties, or only
        /// fields, sees them differently, so switching one form to the other can change what is
        /// sent.
        /// </summary>
        public string ch_billno_qu;
        public string ch_billno;
        public string vch_operID;
        public string device;
    }

    /// <summary>
    /// 微信扫码点餐
    /// </summary>
    [Serializable]
    public class WXOrderScanCodeQuery
    {
        public string ch_orderno { set; get; }
        public string mobile { get; set; }
        public string ch_tableno { get; set; }
        public string state { get; set; }
    }
    /// <summary>
    /// 微信点餐退单
    /// </summary>
    [Serializable]
    public class WXOrderScanCodeCancel
    {
        public string ch_billno { get; set; }
        public string vch_operID { get; set; }
        public string reason { get; set; }
        public string device { get; set; }
    }
    /// <summary>
    /// 保存微信点餐明细
    /// </summary>
    [Serializable]
    public class WXOrderScanCodeSave
    {
        public string ch_billno_qu;
        public string ch_billno;
        public string ch_tableno;
        public string vch_waiter;
        public string vch_operID;
        public string device;
    }
    /// <summary>
    /// 微信预台
    /// </summary>
    [Serializable]
    public class WXOrderBookQuery
    {
        /// <summary>
        /// This class mixes forms: ch_bookno is a public field while the other three are
        /// auto-properties.
        /// </summary>
        public string ch_bookno;
        public string orderno { set; get; }
        public string vch_tel { get; set; }
        public string ch_state { get; set; }
    }
    [Serializable]
    public class WXOrderBookCancel
    {
        public string ch_bookno { get; set; }
        public string vch_operID { get; set; }
        public string reason { get; set; }
        public string device { get; set; }
    }
    [Serializable]
    public class WXOrderBookSave
    {
        public string ch_bookno;
        public string vch_tables;
        public string vch_operID;
        public string device;
    }
    [Serializable]
    public class WXOrderBookOrder
    {
        public string is_bookno;
        public string is_tables;
        public string vch_waiter;
        public string vch_operID;
        public string device;
    }
    /// <summary>
    /// WXOrderDishQuery and WXOrderDishQueryEx have the same single member, so only the class
    /// chosen tells the two requests apart.
    /// </summary>
    [Serializable]
    public class WXOrderDishQuery
    {
        public string ch_billno_qu { get; set; }
    }
    [Serializable]
    public class WXOrderDishQueryEx
    {
        public string ch_billno_qu { get; set; }
    }
    /// <summary>
    /// 外卖叫配送
    /// </summary>
    [Serializable]
    public class WXOrderTogoSendOut
    {
        public string ch_billno;
        public string vch_togo_operid;
        public string vch_operID;
        public string device;
    }
    /// <summary>
    /// 清除外卖数据
    /// </summary>
    [Serializable]
    public class WXOrderBillClear
    {
        /// <summary>
        /// Unset members default to null, so a clear request with only ch_billno set sends null for
        /// the pay numbers and the project.
        /// </summary>
        public string ch_billno;
        public string is_payno;
        public string is_wxpayno;
        public string is_project;
        public string vch_operID;
        public string device;
    }
    /// <summary>
    /// 预台退单
    /// </summary>
    [Serializable]
    public class WXOrderBookReturn
    {
        public string ch_bookno { get; set; }
        public string vch_operID { get; set; }
        public string reason { get; set; }
        public string device { get; set; }
    }
}
