/*
 * Declares the handlers that apply changes back to local records. The menu updates take ids and
 * field values as strings and report success as a bool. Each order-event handler takes an order
 * id, sometimes with extra text, and returns nothing, so its outcome is not visible to the caller.
 */
using JALVINO.BCP;

namespace JalviNo.Dinner.KB.SocketMiddleware.Interface
{
    /// <summary>
    /// UpdateKbDishSku receives its prices, sort order and spec code as strings, so any numeric
    /// parsing falls to the implementation. UpdateKbDish and UpdateKbDishSku also take an
    /// actionType string alongside the ids.
    /// </summary>
    public interface ISyncService:ISocketServiceBase
    {
        /// <summary>菜品分类页面名称菜品同步更新</summary>
        bool UpdateKbDish(string OutDishId, string DishId, string actionType);

        /// <summary>更新sku</summary>
        bool UpdateKbDishSku(string OutDishId, string DishId, string GoodsSkuId, string MemberPrice, string SellPrice, string SkuId, string SkuSort, string SpecCode01,string actionType);

        /// <summary>菜品分类系列页面同步</summary>
        bool UpdateKbDishSeries(string seriesNo, string DictionaryId);

        /// <summary>菜品规格同步</summary>
        bool UpdateKbDishSpec(string Name, string DictionaryId);
        /// <summary>菜品厨打类目同步</summary>
        bool UpdateCtetoryCook(string seriesNo, string DictionaryId);
        /// <summary>菜品厨打打印机分配同步</summary>
        bool UpdateDishCook(string CookId, string CookName);
        /// <summary>菜品厨打打印机明细同步</summary>
        bool UpdateDishCookDetail(string CookId, string DishId);
        /// <summary>菜品厨打打印机明细价格同步</summary>
        bool UpdateKbCookSkuPrice(string CookId, string DishId);
        #region 订单同步
        /// <summary>新订单通知</summary>
        void NewOrderAction(string orderId, string orderContent);
        /// <summary>订单取消</summary>
        void CancelOrder(string orderId, string type);
        /// <summary>商家接单</summary>
        void ShopReceipt(string orderId, string goodsNo);
        /// <summary>换菜等完结</summary>
        void ReturnComplete(string orderId);
        /// <summary>申请退货</summary>
        void ApplyReturn(string orderId);
        /// <summary>商家同意退货</summary>
        void ShopAgreeReturn(string orderId);
        /// <summary>商家拒绝退货</summary>
        void ShopRegectReturn(string orderId);
        /// <summary>订单完成</summary>
        void OrderComplete(string orderId);
        /// <summary>办旧发新</summary>
        void OldDeliver(string orderId);
        #endregion

        /// <summary>菜品厨打明细更新配菜</summary>
        void UpdateKbDishPackage(string outDishId, string suitskuId, string packageGroupSkuID);
    }
}
