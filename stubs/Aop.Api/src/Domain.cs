// Plain stand-in for the cloud SDK Aop.Api (not served): the catering data models that 019, 021 and 022 use.
using System.Collections.Generic;

namespace Aop.Api.Domain
{
    public class KbdishGroupInfo : AopObject
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupVersion { get; set; }
        public string Status { get; set; }
        public string MerchantId { get; set; }
        public string CreateUser { get; set; }
        public string UpdateUser { get; set; }
    }

    public class KbdishDictionary : AopObject
    {
        public string DictionaryId { get; set; }
        public string Name { get; set; }
        public string ExtInfo { get; set; }
        public string Status { get; set; }
        public string MerchantId { get; set; }
        public string CreateUser { get; set; }
        public string UpdateUser { get; set; }
    }

    /// <summary>
    /// KbdishInfo in this stub keeps only these properties, whereas the public SDK class has more
    /// dish fields, which this stub can neither send nor read back.
    /// </summary>
    public class KbdishInfo : AopObject
    {
        public string DishId { get; set; }
        public string OutDishId { get; set; }
        public string DishName { get; set; }
        public string CatetoryBigId { get; set; }
        public string CatetorySmallId { get; set; }
        public string Unit { get; set; }
        public string TypeBig { get; set; }
        public string Status { get; set; }
        public string MerchantId { get; set; }
        public string CreateUser { get; set; }
        public string UpdateUser { get; set; }
        public List<KbdishSkuInfo> DishSkuList { get; set; }
    }

    public class KbdishSkuInfo : AopObject
    {
        public string SkuId { get; set; }
        public string GoodsSkuId { get; set; }
        public string SellPrice { get; set; }
        public string MemberPrice { get; set; }
        public string SkuSort { get; set; }
        public string SpecCode01 { get; set; }
        public List<KbdishPackagesDetail> DishPackagesDetailList { get; set; }
    }

    public class KbdishPackagesDetail : AopObject
    {
        public string PackagesSkuId { get; set; }
        public string DetailSkuId { get; set; }
    }

    public class KbdishCookInfo : AopObject
    {
        public string CookId { get; set; }
        public string CookName { get; set; }
        public string CookChannel { get; set; }
        public string PeriodType { get; set; }
        public string SourceFrom { get; set; }
        public string Status { get; set; }
        public string GmtCreate { get; set; }
        public string GmtModified { get; set; }
        public string MerchantId { get; set; }
        public string CreateUser { get; set; }
        public string UpdateUser { get; set; }
        public List<string> ShopList { get; set; }
        public List<KbdishCookDetailInfo> KbCookDetailList { get; set; }
    }

    public class KbdishCookDetailInfo : AopObject
    {
        public string DishId { get; set; }
        public string Flag { get; set; }
        public List<KbdishCookPriceInfo> KbCookSkuPriceList { get; set; }
    }

    public class KbdishCookPriceInfo : AopObject
    {
        public string SkuId { get; set; }
        public string SellPrice { get; set; }
    }

    public class KbdishEstimatedInfo : AopObject
    {
        public string SkuId { get; set; }
        public string EstimatedStatus { get; set; }
    }

    public class KoubeiCateringDishGroupSyncModel : AopObject
    {
        public string SynType { get; set; }
        public KbdishGroupInfo KbDishGroup { get; set; }
    }

    public class KoubeiCateringDishDictionarySyncModel : AopObject
    {
        public string SynType { get; set; }
        public string BizType { get; set; }
        public KbdishDictionary KbDishDictionary { get; set; }
    }

    public class KoubeiCateringDishSyncModel : AopObject
    {
        public string SynType { get; set; }
        public string BizType { get; set; }
        public KbdishInfo KbDishInfo { get; set; }
    }

    public class KoubeiCateringDishCookSyncModel : AopObject
    {
        public string SynType { get; set; }
        public string BizType { get; set; }
        public KbdishCookInfo KbDishCook { get; set; }
    }

    public class KoubeiCateringDishEstimatedSyncModel : AopObject
    {
        public string SynType { get; set; }
        public string BizType { get; set; }
        public List<KbdishEstimatedInfo> KbdishEstimatedList { get; set; }
    }

    public class KoubeiCateringOrderInfoSyncModel : AopObject
    {
        public string OrderId { get; set; }
        public string Action { get; set; }
        public string ActionInfo { get; set; }
    }
}
