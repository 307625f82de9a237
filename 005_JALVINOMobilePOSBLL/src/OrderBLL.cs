namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    /// <summary>
    /// Order actions (confirm, return, present, move, urgent, print, weigh, sold out), all through
    /// one shared OrderDAL.
    /// </summary>
    public class OrderBLL
    {
        private static JALVINO.MobilePOS.DAL.OrderDAL _dal;

        /// <summary>
        /// The static OrderDAL is built by the first constructor call and reused after that.
        /// </summary>
        public OrderBLL()
        {
            if (_dal == null)
            {
                _dal = new OrderDAL();
            }
        }

        /// <summary>
        /// 催菜上菜前调用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string CallDish<T>(T request) where T : Request<OrderActionCallDish>
        {
           // Per its summary, called before serving a dish. The result is the DAL's string.
           return _dal.CallDish<T>(request);
        }

        /// <summary>
        /// 催菜台上菜前调用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string CallTable<T>(T request) where T : Request<OrderActionCallTable>
        {
            // The table-level counterpart of CallDish. It takes an OrderActionCallTable request.
            return _dal.CallTable<T>(request);
        }

        /// <summary>
        /// 下单确认
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ConfirmOrder<T>(T request) where T : Request<OrderActionConfirmOrder>
        {
            // Confirms the order through the DAL and returns its string result unchanged.
            return _dal.ConfirmOrder<T>(request);
        }

        /// <summary>
        /// 获取账单明细
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string GetOrderDishes<T>(T request) where T : Request<OrderActionGetOrderDishes>
        {
            return _dal.GetOrderDishes<T>(request);
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReturnDish<T>(T request) where T : Request<OrderActionReturnDish>
        {
            return _dal.ReturnDish<T>(request);
        }

        /// <summary>
        /// 菜品赠送
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string PresentDish<T>(T request) where T : Request<OrderActionPresentDish>
        {
            return _dal.PresentDish<T>(request);
        }

        /// <summary>
        /// 转菜
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ChangeDishToOtherTable<T>(T request) where T : Request<OrderActionChangeDishToOtherTable>
        {
            // Moves dishes to another table. The details come from the request.
            return _dal.ChangeDishToOtherTable<T>(request);
        }

        /// <summary>
        /// 菜品催菜
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SetDishUrgent<T>(T request) where T : Request<OrderActionSetDishUrgent>
        {
            // Marks a single dish as urgent. SetTableUrgent does the same for a whole table.
            return _dal.SetDishUrgent<T>(request);
        }

        /// <summary>
        /// 催菜台催菜
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SetTableUrgent<T>(T request) where T : Request<OrderActionSetTableUrgent>
        {
            return _dal.SetTableUrgent<T>(request);
        }

        /// <summary>
        /// 打印账单（新版本）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string PrintBill<T>(T request) where T : Request<OrderActionPrintBill>
        {
            // PrintBill and PrintBillOld take the same request type but go to different DAL
            // methods.
            return _dal.PrintBill<T>(request);
        }
        /// <summary>
        /// 打印账单（老版本）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string PrintBillOld<T>(T request) where T : Request<OrderActionPrintBill>
        {
            return _dal.PrintBillOld<T>(request);
        }

       
        /// <summary>
        /// 确认称重
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ConfirmWeight<T>(T request) where T : Request<OrderActionConfirmWeight>
        {
            // Confirms a weighed dish via the DAL.
            return _dal.ConfirmWeight<T>(request);
        }

        /// <summary>
        /// 无人沽清
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMakeOut<T>(T request) where T : Request<OrderActionDishMakeOut>
        {
            // Marks a dish as sold out via the DAL and returns its string.
            return _dal.DishMakeOut<T>(request);
        }
    }
}
