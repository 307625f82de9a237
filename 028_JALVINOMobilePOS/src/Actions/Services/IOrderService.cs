using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 订单动作
    /// </summary>
    public interface IOrderService
    {
        /// <summary>
        /// 叫菜
        /// </summary>
        /// <param name="request">叫菜对象</param>
        /// <returns>返回结果</returns>
        string CallDish<T>(T request)
           where T : Request<OrderActionCallDish>;

        /// <summary>
        /// 叫台
        /// </summary>
        /// <param name="request">叫台对象</param>
        /// <returns>返回</returns>
        string CallTable<T>(T request)
          where T : Request<OrderActionCallTable>;

        /// <summary>
        /// 确认订单
        /// </summary>
        /// <param name="request">确认订单集合</param>
        /// <returns>返回</returns>
        string ConfirmOrder<T>(T request)
            where T : Request<OrderActionConfirmOrder>;

        /// <summary>
        /// 获取菜单
        /// </summary>
        /// <param name="request">菜单</param>
        /// <returns>返回</returns>
        string GetOrderDishes<T>(T request)
         where T : Request<OrderActionGetOrderDishes>;

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="request">退菜集合</param>
        /// <returns>返回</returns>
        string ReturnDish<T>(T request)
          where T : Request<OrderActionReturnDish>;

        /// <summary>
        /// 赠菜
        /// </summary>
        /// <param name="request">赠菜集合</param>
        /// <returns>返回</returns>
        string PresentDish<T>(T request)
          where T : Request<OrderActionPresentDish>;

        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="request">换台请求</param>
        /// <returns>返回</returns>
        string ChangeDishToOtherTable<T>(T request)
          where T : Request<OrderActionChangeDishToOtherTable>;

        /// <summary>
        /// 菜品催菜
        /// </summary>
        /// <param name="request">催菜</param>
        /// <returns>返回</returns>
        string SetDishUrgent<T>(T request)
          where T : Request<OrderActionSetDishUrgent>;

        /// <summary>
        /// 台位催菜
        /// </summary>
        /// <param name="request">台位催菜</param>
        /// <returns>返回</returns>
        string SetTableUrgent<T>(T request)
         where T : Request<OrderActionSetTableUrgent>;

        /// <summary>
        /// 打印账单
        /// </summary>
        /// <param name="request">账单</param>
        /// <returns>返回结果</returns>
        string PrintBill<T>(T request)
         where T : Request<OrderActionPrintBill>;

        /// <summary>
        /// 确认称重
        /// </summary>
        /// <param name="request">称重</param>
        /// <returns>返回</returns>
        string ConfirmWeight<T>(T request)
         where T : Request<OrderActionConfirmWeight>;

        /// <summary>
        /// 菜品打包
        /// </summary>
        /// <param name="request">菜品打包</param>
        /// <returns>返回</returns>
        string DishMakeOut<T>(T request)
          where T : Request<OrderActionDishMakeOut>;

        /// <summary>
        /// 整单改价
        /// </summary>
        string OrderDiscount<T>(T request)
          where T : Request<OrderActionOrderDiscount>;
    }
}
