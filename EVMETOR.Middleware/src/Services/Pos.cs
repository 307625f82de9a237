/*
 * Declares contracts for opening tables, reading bills, saving a bill with checkout, listing pay
 * modes and getting the current discount plan. The bool methods report success and pass data and
 * an error text back through ref arguments, so callers supply variables that the implementation
 * may overwrite.
 */
using System.Collections.Generic;
using EVMETOR.Middleware.Models.BaseData;
using EVMETOR.Middleware.Models.Pos;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Middleware.Services.Pos
{
    /// <summary>
    /// 未结账单据服务
    /// </summary>
    public interface IOrderTempService
    {
        bool OpenTable(OrderTempTableModel table, bool isCombine, ref DiningTableModel diningTable, ref string errorMessage);

        IList<OrderDishModel> GetOrderDishesInfoByBillnoAndTableno(string billno, string tableno);

        OrderTempMasterModel GetWCTOrderTempByBillNo(string billno);
    }

    /// <summary>
    /// 营业单据服务
    /// </summary>
    public interface IOrderMasterService
    {
        /// <summary>
        /// Both order and checkout are ref, so the saved versions can replace the caller's objects,
        /// while kind is passed in as plain text.
        /// </summary>
        bool SaveOrderAndCheckout(string kind, ref OrderMasterModel order, ref CheckoutMasterModel checkout, ref string errorMessage);

        OrderMasterModel GetOrderMasterModelByBillNo(string billno);

        CheckoutMasterModel GetCheckOutMaster(string payno);
    }

    public interface IPayModeService
    {
        IList<PayModeModel> GetAllPayMode();
    }

    public interface IDiscountProjectService
    {
        /// <summary>当前时段生效的营销折扣方案</summary>
        DiscountProjectModel GetNearestMarketingDisProject();
    }
}
