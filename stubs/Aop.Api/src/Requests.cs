// Plain stand-in for the cloud SDK Aop.Api (not served): the requests and responses that 021 uses.
using Aop.Api.Domain;
using Aop.Api.Response;

namespace Aop.Api.Request
{
    public class KoubeiCateringDishGroupSyncRequest : AopRequest<KoubeiCateringDishGroupSyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.dish.group.sync"; }
    }

    public class KoubeiCateringDishDictionarySyncRequest : AopRequest<KoubeiCateringDishDictionarySyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.dish.dictionary.sync"; }
    }

    public class KoubeiCateringDishSyncRequest : AopRequest<KoubeiCateringDishSyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.dish.sync"; }
    }

    public class KoubeiCateringDishCookSyncRequest : AopRequest<KoubeiCateringDishCookSyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.dish.cook.sync"; }
    }

    public class KoubeiCateringDishEstimatedSyncRequest : AopRequest<KoubeiCateringDishEstimatedSyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.dish.estimated.sync"; }
    }

    public class KoubeiCateringOrderInfoQueryRequest : AopRequest<KoubeiCateringOrderInfoQueryResponse>
    {
        public override string GetApiName() { return "koubei.catering.order.info.query"; }
    }

    public class KoubeiCateringOrderInfoSyncRequest : AopRequest<KoubeiCateringOrderInfoSyncResponse>
    {
        public override string GetApiName() { return "koubei.catering.order.info.sync"; }
    }

    public class AlipayOfflineMarketShopQuerydetailRequest : AopRequest<AlipayOfflineMarketShopQuerydetailResponse>
    {
        public override string GetApiName() { return "alipay.offline.market.shop.querydetail"; }
    }
}

namespace Aop.Api.Response
{
    public class KoubeiCateringDishGroupSyncResponse : AopResponse
    {
        public KbdishGroupInfo KbDishGroup { get; set; }
    }

    public class KoubeiCateringDishDictionarySyncResponse : AopResponse
    {
        public string DictionaryId { get; set; }
    }

    public class KoubeiCateringDishSyncResponse : AopResponse
    {
        public KbdishInfo KbDishInfo { get; set; }
    }

    public class KoubeiCateringDishCookSyncResponse : AopResponse
    {
        public KbdishCookInfo KbDishCook { get; set; }
    }

    public class KoubeiCateringDishEstimatedSyncResponse : AopResponse
    {
    }

    public class KoubeiCateringOrderInfoQueryResponse : AopResponse
    {
        public string TakeNo { get; set; }
    }

    public class KoubeiCateringOrderInfoSyncResponse : AopResponse
    {
    }

    public class AlipayOfflineMarketShopQuerydetailResponse : AopResponse
    {
        public string MainShopName { get; set; }
    }
}
