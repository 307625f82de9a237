/*
 * Defines row shapes for four tables linked by the ch_billno column. Each Column attribute gives
 * the database column, which Extensions.ToList accepts alongside the property name. Value-typed
 * properties cannot hold NULL, so a NULL cell leaves 0 or DateTime.MinValue.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.Middleware.Entities.Pos
{
    /// <summary>
    /// 未结账单据主表 cybr_u_tmp_master
    /// </summary>
    [Table("cybr_u_tmp_master")]
    public class OrderTempMaster
    {
        [Column("ch_billno")] public string Billno { get; set; }
        [Column("ch_business")] public string Business { get; set; }
        [Column("ch_busmode")] public string Busmode { get; set; }
        [Column("ch_bustype")] public string Bustype { get; set; }
        [Column("vch_operid")] public string OperID { get; set; }
        /// <summary>
        /// This is DateTime rather than DateTime?, so a bill read with a NULL dt_operdate shows
        /// DateTime.MinValue.
        /// </summary>
        [Column("dt_operdate")] public DateTime OperDate { get; set; }
        [Column("ch_state")] public string State { get; set; }
        [Column("ch_workno")] public string Workno { get; set; }
        /// <summary>
        /// A numeric cell of another type, such as a long, is converted to int through
        /// Convert.ChangeType in ToList.
        /// </summary>
        [Column("int_flowno")] public int FlowNo { get; set; }
        [Column("ch_main_tableno")] public string MainTableno { get; set; }
    }

    /// <summary>
    /// 未结账单据餐桌表 cybr_u_tmp_table
    /// </summary>
    [Table("cybr_u_tmp_table")]
    public class OrderTempTable
    {
        [Column("ch_billno")] public string Billno { get; set; }
        [Column("ch_tableno")] public string TableNo { get; set; }
        [Column("ch_wayno")] public string WayNo { get; set; }
        /// <summary>
        /// The int_person, int_print and num_ columns map to value types, so a NULL cell reads back
        /// as 0.
        /// </summary>
        [Column("int_person")] public int Person { get; set; }
        [Column("vch_memo")] public string Memo { get; set; }
        [Column("vch_billno_memo")] public string BillnoMemo { get; set; }
        [Column("int_print")] public int Print { get; set; }
        [Column("num_cost")] public decimal Cost { get; set; }
        [Column("num_deposit")] public decimal Deposit { get; set; }
        /// <summary>
        /// Flag and state columns stay strings, and ChangeType passes a string cell through
        /// unchanged.
        /// </summary>
        [Column("ch_upflag")] public string Upflag { get; set; }
        [Column("vch_operid")] public string OperID { get; set; }
        [Column("dt_operdate")] public DateTime DtOperdate { get; set; }
        [Column("ch_state")] public string State { get; set; }
        [Column("vch_waiter")] public string Waiter { get; set; }
        [Column("ch_workno")] public string Workno { get; set; }
    }

    /// <summary>
    /// 未结账点菜表 cybr_u_tmp_orderdish
    /// </summary>
    [Table("cybr_u_tmp_orderdish")]
    public class OrderTempDish
    {
        /// <summary>
        /// Property names here keep the column-type prefix; matching still relies on the Column
        /// name, since ChBillno itself differs from ch_billno.
        /// </summary>
        [Column("ch_billno")] public string ChBillno { get; set; }
        [Column("ch_tableno")] public string ChTableno { get; set; }
        [Column("int_id")] public int IntId { get; set; }
        [Column("ch_dishno")] public string ChDishno { get; set; }
        [Column("vch_spec")] public string VchSpec { get; set; }
        /// <summary>
        /// The num_ columns map to decimal so fractional values survive, and a NULL cell reads as
        /// 0.
        /// </summary>
        [Column("num_num")] public decimal NumNum { get; set; }
        [Column("num_back")] public decimal NumBack { get; set; }
        [Column("num_price")] public decimal NumPrice { get; set; }
        [Column("num_price_org")] public decimal NumPriceOrg { get; set; }
        [Column("num_price_add")] public decimal NumPriceAdd { get; set; }
        /// <summary>
        /// If int_discount is read as a decimal, Convert.ChangeType turns it into int by rounding
        /// rather than truncating.
        /// </summary>
        [Column("int_discount")] public int IntDiscount { get; set; }
        [Column("ch_presentflag")] public string ChPresentflag { get; set; }
        [Column("ch_suitflag")] public string ChSuitflag { get; set; }
        [Column("ch_specialflag")] public string ChSpecialflag { get; set; }
        [Column("vch_operid")] public string VchOperID { get; set; }
        [Column("dt_operdate")] public DateTime DtOperdate { get; set; }
    }

    /// <summary>
    /// 未结账点菜备注/加料表 cybr_u_tmp_orderdish_memo
    /// </summary>
    [Table("cybr_u_tmp_orderdish_memo")]
    public class OrderTempDishMemo
    {
        [Column("ch_billno")] public string ChBillno { get; set; }
        [Column("ch_tableno")] public string ChTableno { get; set; }
        /// <summary>
        /// Carries the same ch_billno, ch_tableno and int_id columns as OrderTempDish, with its own
        /// ch_no alongside them.
        /// </summary>
        [Column("int_id")] public int IntId { get; set; }
        [Column("ch_no")] public string ChNo { get; set; }
        [Column("num_num")] public decimal NumNum { get; set; }
        [Column("num_back")] public decimal NumBack { get; set; }
        [Column("num_price_add")] public decimal NumPriceAdd { get; set; }
        /// <summary>
        /// An empty vch_print_memo stays an empty string, since ChangeType only blanks out
        /// non-string targets.
        /// </summary>
        [Column("vch_print_memo")] public string VchPrintMemo { get; set; }
    }
}
