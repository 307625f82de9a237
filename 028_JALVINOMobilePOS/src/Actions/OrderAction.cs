/*
 * Carries the mobile ordering calls by passing each typed request to a single OrderBLL. These
 * cover opening a table, adding, confirming and querying dishes, returning, presenting and moving
 * dishes, urging, confirming weights, takeaway box fees and bill printing. Every method returns
 * the BLL's string untouched, so validation and any data work happen in the BLL, not in this
 * class.
 */
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.BLL;
using Newtonsoft.Json.Linq;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model;
using JALVINO.MobilePOS.Actions.Services;
using System.Data.Common;

namespace JALVINO.MobilePOS.Actions
{
    public class OrderAction : ActionBase
    {

        /// <summary>
        /// This is the only back end here; unlike DisCounts and Member, no service object is
        /// involved.
        /// </summary>
        private JALVINO.MobilePOS.BLL.OrderBLL _orderBLL;

        /// <summary>
        /// 初始化
        /// </summary>
        public OrderAction()
            : base()
        {
            this._orderBLL = new OrderBLL();

        }
        /// <summary>
        /// 点菜
        /// </summary>
        public string CallDish<T>(T request)
            where T : Request<OrderActionCallDish>
        {
            // The OrderActionCallDish payload type selects this path, and the action adds nothing
            // before the BLL call.
            return this._orderBLL.CallDish(request);
        }
        /// <summary>
        /// 点台
        /// </summary>
        public string CallTable<T>(T request)
            where T : Request<OrderActionCallTable>
        {
            return this._orderBLL.CallTable(request);
        }
        /// <summary>
        /// 确认点菜
        /// </summary>
        public string ConfirmOrder<T>(T request)
            where T : Request<OrderActionConfirmOrder>
        {
            // Confirmation is a separate call from CallDish, and this class does not track whether
            // dishes were added before confirming.
            return this._orderBLL.ConfirmOrder(request);
        }
        /// <summary>
        /// 查询点菜
        /// </summary>
        public string GetOrderDishes<T>(T request)
           where T : Request<OrderActionGetOrderDishes>
        {
            return this._orderBLL.GetOrderDishes(request);
        }
        /// <summary>
        /// 退菜
        /// </summary>
        public string ReturnDish<T>(T request)
            where T : Request<OrderActionReturnDish>
        {
            return this._orderBLL.ReturnDish(request);
        }

        /// <summary>
        /// 赠送菜品
        /// </summary>
        public string PresentDish<T>(T request)
            where T : Request<OrderActionPresentDish>
        {
            return this._orderBLL.PresentDish(request);
        }

        /// <summary>
        /// 移送菜品
        /// </summary>
        public string ChangeDishToOtherTable<T>(T request)
            where T : Request<OrderActionChangeDishToOtherTable>
        {
            // Moving dishes to another table is one BLL call; the source and target are whatever
            // the payload carries.
            return this._orderBLL.ChangeDishToOtherTable(request);
        }
        /// <summary>
        /// 菜品催菜
        /// </summary>
        public string SetDishUrgent<T>(T request)
            where T : Request<OrderActionSetDishUrgent>
        {
            // SetDishUrgent and SetTableUrgent take different payloads, dish-level versus
            // whole-table, and call separate BLL methods.
            return this._orderBLL.SetDishUrgent(request);
        }
        /// <summary>
        /// 桌台催菜
        /// </summary>
        public string SetTableUrgent<T>(T request)
           where T : Request<OrderActionSetTableUrgent>
        {
            return this._orderBLL.SetTableUrgent(request);
        }
        /// <summary>
        /// 账单呼叫前台/买单
        /// </summary>
        public string PrintBill<T>(T request)
             where T : Request<OrderActionPrintBill>
        {
            return this._orderBLL.PrintBill(request);
        }

        /// <summary>
        /// 菜品重量确认
        /// </summary>
        public string ConfirmWeight<T>(T request)
            where T : Request<OrderActionConfirmWeight>
        {
            return _orderBLL.ConfirmWeight(request);
        }

        /// <summary>
        /// 菜品外卖餐盒费
        /// </summary>
        public string DishMakeOut<T>(T request)
            where T : Request<OrderActionDishMakeOut>
        {
            // Takeaway box fee handling lives entirely in the BLL's DishMakeOut.
            return this._orderBLL.DishMakeOut(request);
        }


    }
}
