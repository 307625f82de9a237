/*
 * Declares the read side of the basic data: parameterless lookups return lists of dish units,
 * categories, kitchen-print categories, specs, dishes and their SKU rows, cook-group details and
 * sold-out estimates. Config, account and temporary cook-group lookups return plain strings, and
 * the one save call reports success as a bool. It extends ISocketServiceBase, so an implementation
 * must also meet that base contract.
 */
using Aop.Api.Domain;
using JALVINO.BCP;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System.Collections.Generic;

namespace JalviNo.Dinner.KB.SocketMiddleware.Interface
{
    public interface IBasicData : ISocketServiceBase
    {
        /// <summary>获取菜品规格</summary>
        List<DishUnit> GetDishUnit();
        /// <summary>获取菜品分类</summary>
        List<KbdishDictionary> GetCatetory();
        /// <summary>获取菜品厨打分类</summary>
        List<KbdishDictionary> GetCatetoryCook();
        /// <summary>获取菜品规格</summary>
        List<KbdishDictionary> GetDishSpec();
        /// <summary>获取菜品信息</summary>
        List<KbdishInfo> GetKbdishInfos();
        /// <summary>获取菜品规格信息</summary>
        List<KbdishInfo> GetKbdishSkuInfos();
        /// <summary>获取菜品组别</summary>
        List<KbdishCookDetailInfo> GetDishCook();
        /// <summary>估清</summary>
        List<KbdishEstimatedInfo> GetDishWarn();
        /// <summary>获取科贝配置</summary>
        string GetKBConfig();
        /// <summary>保存科贝配置</summary>
        bool SaveKBConfigToDB(string aliUserId, string userName, string pass);
        /// <summary>微餐厅配置账套</summary>
        string GetWCTAccount();
        /// <summary>获取临时厨打组别ID</summary>
        string GetTempCookId();
    }
}
