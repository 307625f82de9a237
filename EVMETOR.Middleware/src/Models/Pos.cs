/*
 * Models a bill with its tables and their ordered dishes, plus discount plan shapes. The two bill
 * classes are marked Serializable so SerializationHelper can deep-copy them, which also needs
 * TableTypeModel and OrderDishModel to be serializable. Every list property starts as an empty
 * list, so a freshly built object holds no null list.
 */
using System;
using System.Collections.Generic;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Middleware.Models.Pos
{
    /// <summary>
    /// 未结账单据
    /// </summary>
    [Serializable]
    public class OrderTempMasterModel
    {
        public string Billno { get; set; }
        public string Business { get; set; }
        public string Busmode { get; set; }
        public string Bustype { get; set; }
        public string OperID { get; set; }
        public DateTime OperDate { get; set; }
        public string State { get; set; }
        public string Workno { get; set; }
        public int FlowNo { get; set; }
        public string MainTableno { get; set; }
        public IList<OrderTempTableModel> Tables { get; set; } = new List<OrderTempTableModel>();
    }

    /// <summary>
    /// 未结账单据的餐桌及其点菜
    /// </summary>
    [Serializable]
    public class OrderTempTableModel
    {
        public string Billno { get; set; }
        public string TableNo { get; set; }
        public string TableName { get; set; }
        public string WayNo { get; set; }
        public string WayName { get; set; }
        public int Person { get; set; }
        public string Memo { get; set; }
        public string BillnoMemo { get; set; }
        public string MarkId { get; set; }
        public string Waiter { get; set; }
        public string Workno { get; set; }
        public string OperID { get; set; }
        public DateTime DtOperdate { get; set; }
        public string State { get; set; }
        public string BanquetTypeNo { get; set; }
        public decimal Deposit { get; set; }
        public decimal Cost { get; set; }
        public string MemberNo { get; set; }
        /// <summary>已落单菜品的最大流水号</summary>
        public int PrePayDishCount { get; set; }
        public TableTypeModel TableType { get; set; }
        public IList<OrderDishModel> OrderDishes { get; set; } = new List<OrderDishModel>();

        public decimal CalcuateCostAmount()
        {
            // Cost is refreshed only here, from the current OrderDishes; adding or removing dishes
            // leaves it stale until this is called again.
            Cost = OrderDishes.CalcuateCostAmount();
            return Cost;
        }
    }

    /// <summary>
    /// 折扣方案
    /// </summary>
    public class DiscountProjectModel
    {
        public string ProjectName { get; set; }
        /// <summary>Y：只对允许打折的菜品打折</summary>
        public string Dishflag { get; set; }
        /// <summary>
        /// DiscountProjectModel and its detail rows are not marked Serializable, so they cannot
        /// join a BinaryFormatter copy.
        /// </summary>
        public IList<DiscountProjectDetailModel> Details { get; set; } = new List<DiscountProjectDetailModel>();
    }

    public class DiscountProjectDetailModel
    {
        public string TypeNo { get; set; }
        public int Discount { get; set; }
    }
}
