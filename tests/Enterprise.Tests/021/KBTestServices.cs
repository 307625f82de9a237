/*
 * Defines the "KB" test collection and in-memory versions of IBasicData and ISyncService for the
 * KB tests. ClientServiceContainer resolves services from ServiceAssembly, so Use points it at
 * this assembly and makes sure the assembly holding KBService is loaded. After that, the container
 * returns MemoryBasicData and MemorySyncService. Tests change BasicData.KBConfig to choose what
 * stored account the startup code sees, and read Sync.Calls to check which sync actions ran and in
 * what order.
 */
using System.Collections.Generic;
using Aop.Api.Domain;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.ClientService.Services;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using Xunit;

namespace Enterprise.Tests.KBClientService
{
    /// <summary>
    /// Test classes marked [Collection("KB")] run one at a time, because they share these statics
    /// and the container.
    /// </summary>
    [CollectionDefinition("KB")]
    public class KBCollection { }

    /// <summary>The store database is SQL Server, absent here: the tests register these in-memory services instead.</summary>
    public static class KBTestServices
    {
        /// <summary>KBService comes from the loaded assemblies: 021's is loaded here, as the program's SetServiceAssembly does.</summary>
        public static void Use() { ClientServiceContainer.ServiceAssembly = typeof(KBTestServices).Assembly; _ = typeof(KBService).Assembly; }

        /// <summary>
        /// Every access runs Use first. The cast throws InvalidCastException if the container
        /// resolves a different IBasicData.
        /// </summary>
        public static MemoryBasicData BasicData { get { Use(); return (MemoryBasicData)ClientServiceContainer.Instance.GetService<IBasicData>(); } }

        public static MemorySyncService Sync { get { Use(); return (MemorySyncService)ClientServiceContainer.Instance.GetService<ISyncService>(); } }
    }

    public class MemoryBasicData : IBasicData
    {
        /// <summary>
        /// Returned as-is by GetKBConfig. The default is the JSON literal "null", which the startup
        /// tests treat as no stored account.
        /// </summary>
        public string KBConfig = "null";
        public List<DishUnit> GetDishUnit() { return new List<DishUnit>(); }
        public List<KbdishDictionary> GetCatetory() { return new List<KbdishDictionary>(); }
        public List<KbdishDictionary> GetCatetoryCook() { return new List<KbdishDictionary>(); }
        public List<KbdishDictionary> GetDishSpec() { return new List<KbdishDictionary>(); }
        public List<KbdishInfo> GetKbdishInfos() { return new List<KbdishInfo>(); }
        public List<KbdishInfo> GetKbdishSkuInfos() { return new List<KbdishInfo>(); }
        public List<KbdishCookDetailInfo> GetDishCook() { return new List<KbdishCookDetailInfo>(); }
        public List<KbdishEstimatedInfo> GetDishWarn() { return new List<KbdishEstimatedInfo>(); }
        public string GetKBConfig() { return KBConfig; }
        /// <summary>
        /// Reports success without changing KBConfig, so what is read back stays whatever the test
        /// set.
        /// </summary>
        public bool SaveKBConfigToDB(string aliUserId, string userName, string pass) { return true; }
        public string GetWCTAccount() { return null; }
        public string GetTempCookId() { return null; }
    }

    public class MemorySyncService : ISyncService
    {
        /// <summary>
        /// Each recording method appends "Kind:arg:arg" in call order. Methods that record nothing
        /// leave no trace. UpdateKbDishSku records its first, eighth and sixth arguments, in that
        /// order.
        /// </summary>
        public List<string> Calls = new List<string>();
        public bool UpdateKbDish(string OutDishId, string DishId, string actionType) { Calls.Add("Dish:" + OutDishId + ":" + DishId); return true; }
        public bool UpdateKbDishSku(string a, string b, string c, string d, string e, string f, string g, string h, string i) { Calls.Add("Sku:" + a + ":" + h + ":" + f); return true; }
        public bool UpdateKbDishSeries(string seriesNo, string DictionaryId) { Calls.Add("Series:" + seriesNo + ":" + DictionaryId); return true; }
        public bool UpdateKbDishSpec(string Name, string DictionaryId) { Calls.Add("Spec:" + Name + ":" + DictionaryId); return true; }
        public bool UpdateCtetoryCook(string seriesNo, string DictionaryId) { return true; }
        public bool UpdateDishCook(string CookId, string CookName) { return true; }
        public bool UpdateDishCookDetail(string CookId, string DishId) { return true; }
        public bool UpdateKbCookSkuPrice(string CookId, string DishId) { return true; }
        public void NewOrderAction(string orderId, string orderContent) { }
        public void CancelOrder(string orderId, string type) { Calls.Add("Cancel:" + orderId + ":" + type); }
        public void ShopReceipt(string orderId, string goodsNo) { }
        public void ReturnComplete(string orderId) { Calls.Add("Refund:" + orderId); }
        public void ApplyReturn(string orderId) { }
        public void ShopAgreeReturn(string orderId) { }
        public void ShopRegectReturn(string orderId) { }
        public void OrderComplete(string orderId) { Calls.Add("Finish:" + orderId); }
        public void OldDeliver(string orderId) { }
        public void UpdateKbDishPackage(string outDishId, string suitskuId, string packageGroupSkuID) { }
    }
}
