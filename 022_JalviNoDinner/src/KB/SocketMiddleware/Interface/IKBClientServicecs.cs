/*
 * Declares the calls that push local menu data out and that query or update orders. Each sync
 * takes one record or a list together with a merchant id, and most of them also take an app auth
 * token. The outcome comes back in an APIResult, in its State, Code, Msg and Data.
 */
using Aop.Api.Domain;
using JALVINO.BCP;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System.Collections.Generic;

namespace JalviNo.Dinner.KB.SocketMiddleware.Interface
{
    /// <summary>
    /// DishCookSync takes no record and instead hands back a KbdishCookInfo through its out
    /// parameter as well as the APIResult, so callers must declare a variable to receive it.
    /// QueryOrderTableNo returns a plain string. PushOrder takes only the order notification text,
    /// and DishGroupSync and DishDictionarySync take a merchant id but no token.
    /// </summary>
    public interface IKBClientServicecs : ISocketServiceBase
    {
        #region 菜单接口
        /// <summary>菜品分类分组同步</summary>
        APIResult DishGroupSync(ItemType itemType, string MerchantId);
        /// <summary>菜品规格同步</summary>
        APIResult DishDictionarySync(DishUnit dishUnit, string MerchantId);
        /// <summary>菜品同步</summary>
        APIResult DishSync(KbdishInfo dishInfo, string MerchantId, string AppAuthToken);
        /// <summary>菜品类目同步</summary>
        APIResult DishCtetorySync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken);
        /// <summary>菜品厨打类目同步</summary>
        APIResult DishCtetoryCookSync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken);
        /// <summary>菜品规格类目同步</summary>
        APIResult DishSpecSync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken);
        /// <summary>菜品sku同步</summary>
        APIResult DishSkuSync(KbdishInfo dishInfo, string MerchantId, string AppAuthToken);
        /// <summary>菜品厨打同步</summary>
        APIResult DishCookSync(string MerchantId, string AppAuthToken,out KbdishCookInfo dishDataOut);
        /// <summary>菜品明细同步</summary>
        APIResult DishCookDetailSync(List<KbdishCookDetailInfo> kbdishCookDetail, string MerchantId, string AppAuthToken, string type);
        /// <summary>菜品厨打门店同步</summary>
        APIResult DishCookShopSync(List<string> ShopId, string MerchantId, string AppAuthToken);
        /// <summary>查询门店信息</summary>
        APIResult QueryShop(string ShopId, string MerchantId, string AppAuthToken);
        /// <summary>订单查询</summary>
        APIResult QueryOrder(string OrderId, string AppAuthToken, string orderNotify);
        /// <summary>查询桌台/包间号</summary>
        string QueryOrderTableNo(string orderId, string AppAuthToken);
        /// <summary>订单同步</summary>
        APIResult OrderSync(string OrderId, string action, string action_info, string AppAuthToken);
        /// <summary>估清同步</summary>
        APIResult DishWarnUploadSync(List<KbdishEstimatedInfo> dictionary, string MerchantId, string AppAuthToken);
        /// <summary>推送订单</summary>
        APIResult PushOrder(string orderNotify);
        #endregion
    }
}
