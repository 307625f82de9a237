/*
 * Pushes a restaurant's menu data (dish groups, unit and category dictionaries, dishes and their
 * SKUs, specs, recipe headers, recipe-to-dish and recipe-to-shop bindings, sold-out estimates) to
 * the Alipay open API, and queries and advances orders there. Each remote method builds its own
 * signed DefaultAopClient from the class constants, fills an SDK model, executes it (mostly with
 * the merchant's app auth token) and turns the response into an APIResult. That result has State
 * false and the gateway's SubMsg on error, or State true with an id or body on success. On success
 * many methods write the returned remote ids back locally through ISyncService, and the three
 * recipe methods read the current recipe id from IBasicData. PushOrder takes order notifications
 * and routes each status to QueryOrder, QueryOrderTableNo or a local ISyncService order action.
 */
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Newtonsoft.Json;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using JalviNo.Dinner.KB.ClientMiddleWare.Model;

namespace JalviNo.Dinner.KB.ClientService.Services
{
    /// <summary>
    /// Besides the two injected services, the class keeps no state between calls, so its methods
    /// can run in any order. The exception is the recipe calls, which all address whatever recipe
    /// id IBasicData.GetTempCookId returns at call time.
    /// </summary>
    public class KBService : BaseService,IKBClientServicecs, JALVINO.BCP.ISocketServiceBase
    {
        /// <summary>
        /// These four constants are passed to every DefaultAopClient built in this class. They
        /// supply the app's signing key, the platform key used to verify responses, the charset and
        /// the app id.
        /// </summary>
        private const string APP_PRIVATE_KEY = "YOUR_APP_PRIVATE_KEY";

        private const string ALIPAY_PUBLIC_KEY = "YOUR_ALIPAY_PUBLIC_KEY";

        /// <summary>
        /// Requests and responses are encoded as GBK rather than UTF-8, matching what each client
        /// is constructed with.
        /// </summary>
        private const string CHARSET = "GBK";

        private const String APPID = "YOUR_APP_ID";

        private readonly IDbConnection conn;

        /// <summary>
        /// Local store that receives remote ids and order state changes once the platform accepts a
        /// call or reports an order event.
        /// </summary>
        private ISyncService _service { get; set; }
        /// <summary>
        /// Supplies the current recipe id. DishCookSync, DishCookDetailSync and DishCookShopSync
        /// read it to address the recipe, and DishCookSync also uses it to choose between add and
        /// update.
        /// </summary>
        private IBasicData _basicData { get; set; }

        /// <summary>
        /// Resolves both services once from the shared ClientServiceContainer. Every later call in
        /// this instance uses these same objects.
        /// </summary>
        public KBService()
        {
            _service = ClientServiceContainer.Instance.GetService<ISyncService>();
            _basicData =  ClientServiceContainer.Instance.GetService<IBasicData>();
        }


        /// <summary>
        /// Returns the current Unix time as a decimal string. The flag true gives seconds and false
        /// gives milliseconds.
        /// </summary>
        public static String GetTimeStamp(Boolean bflag)
        {
            // The UTC clock is measured against the 1970 epoch, so the value does not depend on
            // the machine's time zone.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            String ret = String.Empty;
            // Convert.ToInt64 rounds to the nearest whole number, sending halves to the even
            // neighbour. For example, 12.6 seconds gives "13" and 12.5 seconds gives "12".
            if (bflag)
                ret = Convert.ToInt64(ts.TotalSeconds).ToString();
            else
                ret = Convert.ToInt64(ts.TotalMilliseconds).ToString();

            return ret;
        }


        /// <summary>
        /// Creates a dish group from a local item type. The group id and name come from type_no and
        /// type_name, the group is always opened and always sent as an add, and its version is the
        /// current Unix time in seconds. It executes without an app auth token and writes nothing
        /// back locally. On success Data holds the raw response body.
        /// </summary>
        public APIResult DishGroupSync(ItemType itemType, string MerchantId)
        {
            // Filled on exactly one of the two branches below and then returned.
            APIResult aPIResult = new APIResult();
            try
            {
                // Each call gets a new client configured for the gateway, app id, keys, JSON
                // format, API version 1.0, RSA2 signatures and the GBK charset.
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishGroupSyncRequest request = new KoubeiCateringDishGroupSyncRequest();
                KbdishGroupInfo dishGroupTmp = new Aop.Api.Domain.KbdishGroupInfo();
                dishGroupTmp.GroupId = itemType.type_no;
                dishGroupTmp.GroupName = itemType.type_name;
                dishGroupTmp.Status = "open";
                // A fresh seconds timestamp gives each push a version no lower than any earlier
                // one.
                dishGroupTmp.GroupVersion = GetTimeStamp(true);
                dishGroupTmp.MerchantId = MerchantId;
                KoubeiCateringDishGroupSyncModel dishGroupModel = new KoubeiCateringDishGroupSyncModel();
                dishGroupModel.SynType = "add";
                dishGroupModel.KbDishGroup = dishGroupTmp;
                // The model is attached to the request and is also serialized with Newtonsoft into
                // BizContent.
                request.SetBizModel(dishGroupModel);
                request.BizContent = JsonConvert.SerializeObject(dishGroupModel);
                KoubeiCateringDishGroupSyncResponse response = client.Execute(request);
                // IsError reflects the platform's business result. SubMsg carries the detailed
                // reason and becomes the caller-facing message.
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.Body;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                // Any exception, from client construction to signing or network errors, is logged
                // and returned as a failed result instead of propagating.
                ClientLogger.Error("上传菜品组失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Registers a local dish unit as a "unit" dictionary entry, always as an add with status
        /// open. The merchant id is used as owner, creator and updater. Like DishGroupSync it
        /// executes without an app auth token, returns the raw body on success and writes nothing
        /// back.
        /// </summary>
        public APIResult DishDictionarySync(DishUnit dishUnit, string MerchantId)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishDictionarySyncRequest request = new KoubeiCateringDishDictionarySyncRequest();
                KbdishDictionary
                dishDictionaryTmp = new KbdishDictionary();
                // The dictionary id and name come straight from the unit's number and name fields.
                dishDictionaryTmp.DictionaryId = dishUnit.UninNo;
                dishDictionaryTmp.Name = dishUnit.UninName;
                dishDictionaryTmp.ExtInfo = "{\\\\\\\"cateSort\\\\\\\":\\\\\\\"1\\\\\\\",\\\\\\\"cateType\\\\\\\":\\\\\\\"dish\\\\\\\",\\\\\\\"level\\\\\\\":\\\\\\\"1\\\\\\\",\\\\\\\"parentCatetoryId\\\\\\\":\\\\\\\"\\\\\\\"}";
                dishDictionaryTmp.Status = "open";
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                dishDictionaryTmp.MerchantId = MerchantId;
                KoubeiCateringDishDictionarySyncModel model = new KoubeiCateringDishDictionarySyncModel();
                model.SynType = "add";
                model.BizType = "unit";
                model.KbDishDictionary = dishDictionaryTmp;
                request.SetBizModel(model);
                // No app auth token is passed here, unlike the later dictionary calls.
                KoubeiCateringDishDictionarySyncResponse response = client.Execute(request);
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.Body;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品字典同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }

        }

        /// <summary>
        /// Adds, updates or deletes one dish and, on success, records the platform's dish id
        /// locally. The sync type comes from the dish itself: an empty DishId means add, a present
        /// DishId means update, and Status "stop" overrides both to del. For example, DishId ""
        /// with Status "stop" is sent as del. If the first call fails, the method retries once with
        /// add and update swapped.
        /// </summary>
        public APIResult DishSync(KbdishInfo dishInfo, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishSyncRequest request = new KoubeiCateringDishSyncRequest();
                KbdishInfo
                dishDictionaryTmp = new KbdishInfo();
                // The passed dish is the object that gets sent, so the merchant and user stamps
                // below land on the caller's dish as well.
                dishDictionaryTmp = dishInfo;
                dishDictionaryTmp.MerchantId = MerchantId;
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                KoubeiCateringDishSyncModel model = new KoubeiCateringDishSyncModel();
                if (string.IsNullOrEmpty(dishInfo.DishId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                // This check comes after the add/update choice, so a stopped dish is always
                // deleted whatever its DishId.
                if (dishInfo.Status == "stop")
                {
                    model.SynType = "del";
                }
                // BizType "dish" selects whole-dish sync on the same endpoint that DishSkuSync
                // uses with "sku".
                model.BizType = "dish";
                model.KbDishInfo = dishDictionaryTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜品数据请求信息：" + JsonConvert.SerializeObject(model));
                // The access token is null and the merchant's app auth token is passed, so the
                // call acts on behalf of the authorising merchant.
                KoubeiCateringDishSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品数据返回:" + JsonConvert.SerializeObject(response));
                // The first failure is recorded up front. The retry below then either replaces the
                // message with its own reason or turns the result into a success.
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                    // The retry swaps the type: add becomes update, update becomes add, and del
                    // stays del. For example, a dish with a DishId that the platform rejects on
                    // update is retried as add.
                    if (model.SynType == "add")
                    {
                        model.SynType = "update";
                    }
                    else if (model.SynType != "del")
                    {
                        model.SynType = "add";
                    }
                    // A new request carries the same model with the changed type; the dish data
                    // itself is not rebuilt.
                    KoubeiCateringDishSyncRequest addRequest = new KoubeiCateringDishSyncRequest();
                    addRequest.SetBizModel(model);
                    ClientLogger.Info("菜品数据请求信息1：" + JsonConvert.SerializeObject(model));
                    KoubeiCateringDishSyncResponse retry = client.Execute(addRequest, null, AppAuthToken); //如果失败重试一次
                    ClientLogger.Info("菜品数据返回1:" + JsonConvert.SerializeObject(retry));
                    if (retry.IsError)
                    {
                        aPIResult.State = false;
                        aPIResult.Msg = retry.SubMsg;
                    }
                    else
                    {
                        // Only package dishes write SKU and package rows. First there is one
                        // UpdateKbDishSku per returned SKU, with its prices, sort and spec code.
                        // Then there is one UpdateKbDishPackage per package detail of each SKU.
                        // All of these writes are keyed by the local OutDishId.
                        if (retry.KbDishInfo.TypeBig == "packages")
                        {
                            retry.KbDishInfo.DishSkuList.ForEach(i =>
                            {
                                _service.UpdateKbDishSku(dishInfo.OutDishId, retry.KbDishInfo.DishId, i.GoodsSkuId,
                                    i.MemberPrice, i.SellPrice, i.SkuId, i.SkuSort, i.SpecCode01, model.SynType);
                            });
                            retry.KbDishInfo.DishSkuList.ForEach(i =>
                            {
                                i.DishPackagesDetailList.ForEach(p =>
                                {
                                    _service.UpdateKbDishPackage(dishInfo.OutDishId, p.DetailSkuId, p.PackagesSkuId);
                                });
                            });
                        }
                        // A deleted dish is stored with an empty remote id. Otherwise the id the
                        // platform returned is recorded, together with the sync type that finally
                        // succeeded.
                        if (model.SynType == "del")
                        {
                            _service.UpdateKbDish(dishInfo.OutDishId, "", model.SynType);
                        }
                        else
                        {
                            _service.UpdateKbDish(dishInfo.OutDishId, retry.KbDishInfo.DishId, model.SynType);
                        }
                        aPIResult.State = true;
                        // Data holds the platform dish id rather than the raw body, so the caller
                        // can store or show it directly.
                        aPIResult.Data = retry.KbDishInfo.DishId;
                    }
                }
                else
                {
                    // This is the same write-back as in the retry branch, driven by the first
                    // response and the original sync type.
                    if (response.KbDishInfo.TypeBig == "packages")
                    {
                        response.KbDishInfo.DishSkuList.ForEach(i =>
                        {
                            _service.UpdateKbDishSku(dishInfo.OutDishId, response.KbDishInfo.DishId, i.GoodsSkuId,
                                i.MemberPrice, i.SellPrice, i.SkuId, i.SkuSort, i.SpecCode01, model.SynType);
                        });
                        response.KbDishInfo.DishSkuList.ForEach(i =>
                        {
                            i.DishPackagesDetailList.ForEach(p =>
                            {
                                _service.UpdateKbDishPackage(dishInfo.OutDishId, p.DetailSkuId, p.PackagesSkuId);
                            });
                        });
                    }
                    if (model.SynType == "del")
                    {
                        _service.UpdateKbDish(dishInfo.OutDishId, "", model.SynType);
                    }
                    else
                    {
                        _service.UpdateKbDish(dishInfo.OutDishId, response.KbDishInfo.DishId, model.SynType);
                    }
                    aPIResult.State = true;
                    aPIResult.Data = response.KbDishInfo.DishId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品数据同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }

        }

        /// <summary>
        /// Syncs the SKUs of one dish as BizType "sku". A dish with no SKUs fails at once with no
        /// remote call. Add versus update is decided by the first SKU only: an empty SkuId there
        /// means add, even if later SKUs have ids. Status "stop" forces del, and a failed first
        /// attempt is retried once with add and update swapped, as in DishSync. Unlike DishSync,
        /// the retry here is not logged.
        /// </summary>
        public APIResult DishSkuSync(KbdishInfo dishInfo, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishSyncRequest request = new KoubeiCateringDishSyncRequest();
                KbdishInfo
                dishDictionaryTmp = new KbdishInfo();
                dishDictionaryTmp = dishInfo;
                dishDictionaryTmp.MerchantId = MerchantId;
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                KoubeiCateringDishSyncModel model = new KoubeiCateringDishSyncModel();
                // This early exit returns State false, with a message made of the dish id followed
                // by a fixed suffix.
                if (dishInfo.DishSkuList.Count == 0)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = dishInfo.DishId + "无规格";
                    return aPIResult;
                }
                // Only index 0 is inspected. For example, SKUs with SkuIds "" and "9" are sent as
                // add.
                if (string.IsNullOrEmpty(dishInfo.DishSkuList[0].SkuId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                if (dishInfo.Status == "stop")
                {
                    model.SynType = "del";
                }
                model.BizType = "sku";
                model.KbDishInfo = dishDictionaryTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜品SKU数据同步请求信息：" + JsonConvert.SerializeObject(model));
                KoubeiCateringDishSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品SKU数据同步返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                    if (model.SynType == "add")
                    {
                        model.SynType = "update";
                    }
                    else if (model.SynType != "del")
                    {
                        model.SynType = "add";
                    }
                    KoubeiCateringDishSyncRequest addRequest = new KoubeiCateringDishSyncRequest();
                    addRequest.SetBizModel(model);
                    KoubeiCateringDishSyncResponse retry = client.Execute(addRequest, null, AppAuthToken);
                    if (retry.IsError)
                    {
                        aPIResult.State = false;
                        aPIResult.Msg = retry.SubMsg;
                    }
                    else
                    {
                        // For del there is a single UpdateKbDishSku call, with every SKU field
                        // empty and the sync type del. Otherwise there is one call per returned
                        // SKU.
                        if (model.SynType == "del")
                        {
                            _service.UpdateKbDishSku(dishInfo.OutDishId, retry.KbDishInfo.DishId, "",
                                "", "", "", "", "", model.SynType);
                        }
                        else
                        {
                            retry.KbDishInfo.DishSkuList.ForEach(i =>
                            {
                                _service.UpdateKbDishSku(dishInfo.OutDishId, retry.KbDishInfo.DishId, i.GoodsSkuId,
                                    i.MemberPrice, i.SellPrice, i.SkuId, i.SkuSort, i.SpecCode01, model.SynType);
                            });
                        }
                        aPIResult.State = true;
                        aPIResult.Data = retry.KbDishInfo.DishId;
                    }
                }
                else
                {
                    // This mirrors the retry branch, using the first response and the original
                    // sync type.
                    if (model.SynType == "del")
                    {
                        _service.UpdateKbDishSku(dishInfo.OutDishId, response.KbDishInfo.DishId, "",
                            "", "", "", "", "", model.SynType);
                    }
                    else
                    {
                        response.KbDishInfo.DishSkuList.ForEach(i =>
                        {
                            _service.UpdateKbDishSku(dishInfo.OutDishId, response.KbDishInfo.DishId, i.GoodsSkuId,
                                i.MemberPrice, i.SellPrice, i.SkuId, i.SkuSort, i.SpecCode01, model.SynType);
                        });
                    }
                    aPIResult.State = true;
                    aPIResult.Data = response.KbDishInfo.DishId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品SKU数据同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }

        }

        /// <summary>
        /// Syncs a package group and returns the platform's GroupId in Data. It adds when GroupId
        /// is empty, updates otherwise, and deletes when Status is "stop". There is no retry, no
        /// BizType and no local write-back; the id is only handed back to the caller.
        /// </summary>
        public APIResult DishPackageGroupSync(KbdishGroupInfo dishGroupInfo, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishGroupSyncRequest request = new KoubeiCateringDishGroupSyncRequest();
                KbdishGroupInfo
                dishGroupInfoTmp = new KbdishGroupInfo();
                // Merchant and user stamps are applied to the passed group object, which is then
                // sent as is.
                dishGroupInfoTmp = dishGroupInfo;
                dishGroupInfoTmp.MerchantId = MerchantId;
                dishGroupInfoTmp.CreateUser = MerchantId;
                dishGroupInfoTmp.UpdateUser = MerchantId;

                KoubeiCateringDishGroupSyncModel model = new KoubeiCateringDishGroupSyncModel();
                if (string.IsNullOrEmpty(dishGroupInfo.GroupId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                if (dishGroupInfo.Status == "stop")
                {
                    model.SynType = "del";
                }
                model.KbDishGroup = dishGroupInfoTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜品SKU数据同步请求信息：" + JsonConvert.SerializeObject(model));
                KoubeiCateringDishGroupSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品SKU数据同步返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    // On success Data is the group id from the response rather than the raw body.
                    aPIResult.Data = response.KbDishGroup.GroupId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品SKU数据同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }

        }



        /// <summary>
        /// Syncs a dish category as a "catetory" dictionary entry. The caller passes the local
        /// category key in ExtInfo. After a successful call, that key is mapped to the platform's
        /// DictionaryId through UpdateKbDishSeries. Add versus update follows whether DictionaryId
        /// is empty.
        /// </summary>
        public APIResult DishCtetorySync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken)
        {
            // This must stay ahead of the ExtInfo overwrite below. Otherwise the local key would
            // be lost and the write-back would receive the descriptor text.
            string outDishId = dictionary.ExtInfo;
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishDictionarySyncRequest request = new KoubeiCateringDishDictionarySyncRequest();
                dictionary.Name = dictionary.Name;
                dictionary.MerchantId = MerchantId;
                // Creator and updater are set to a fixed name rather than the merchant id, and the
                // status is always forced to open.
                dictionary.CreateUser = "张三";
                dictionary.UpdateUser = "张三";
                dictionary.Status = "open";
                // ExtInfo is replaced with a descriptor marking a level-1 dish category with sort
                // 1 and no parent.
                dictionary.ExtInfo = "{\"cateSort\":\"1\",\"cateType\":\"dish\",\"level\":\"1\",\"parentCatetoryId\":\"\"}"; ;

                KoubeiCateringDishDictionarySyncModel model = new KoubeiCateringDishDictionarySyncModel();
                if (string.IsNullOrEmpty(dictionary.DictionaryId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                model.BizType = "catetory";
                model.KbDishDictionary = dictionary;
                request.SetBizModel(model);
                // This logs the whole request object, unlike DishSync, which logs only the model.
                ClientLogger.Info("菜品字典同步（大类同步）请求信息：" + JsonConvert.SerializeObject(request));
                KoubeiCateringDishDictionarySyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品字典同步（大类同步）返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;

                }
                else
                {
                    // This runs only on success and maps the key taken from ExtInfo to the new or
                    // existing remote dictionary id.
                    _service.UpdateKbDishSeries(outDishId, response.DictionaryId);
                    aPIResult.State = true;
                    aPIResult.Data = response.DictionaryId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品大类同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }



        /// <summary>
        /// Syncs a specification as a "spec" dictionary entry, with a fixed spec-sort descriptor in
        /// ExtInfo, the status forced to open and fixed creator and updater names. Add versus
        /// update follows whether DictionaryId is empty. On success the remote id is stored locally
        /// keyed by the dictionary Name, not by a key carried in ExtInfo.
        /// </summary>
        public APIResult DishSpecSync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
               "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishDictionarySyncRequest request = new KoubeiCateringDishDictionarySyncRequest();
                dictionary.MerchantId = MerchantId;
                dictionary.CreateUser = "张三";
                dictionary.UpdateUser = "张三";
                dictionary.Status = "open";
                dictionary.ExtInfo = "{\"specSort\":\"1\"}"; ;

                KoubeiCateringDishDictionarySyncModel model = new KoubeiCateringDishDictionarySyncModel();
                if (string.IsNullOrEmpty(dictionary.DictionaryId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                model.BizType = "spec";
                model.KbDishDictionary = dictionary;
                request.SetBizModel(model);
                ClientLogger.Info("菜品字典同步（规格同步）请求信息：" + JsonConvert.SerializeObject(request));
                KoubeiCateringDishDictionarySyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品字典同步（规格同步）返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    // Name is used as the local key because ExtInfo has already been overwritten
                    // by this point.
                    _service.UpdateKbDishSpec(dictionary.Name, response.DictionaryId);
                    aPIResult.State = true;
                    aPIResult.Data = response.DictionaryId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品规格同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Follows the same flow as DishCtetorySync but for recipe categories. The local key
        /// travels in ExtInfo, the descriptor marks a cook-type level-1 category with sort 2, and
        /// the returned DictionaryId is stored through UpdateCtetoryCook.
        /// </summary>
        public APIResult DishCtetoryCookSync(KbdishDictionary dictionary, string MerchantId, string AppAuthToken)
        {
            // The key is read before ExtInfo is replaced a few lines below, for the same reason as
            // in DishCtetorySync.
            string outDishId = dictionary.ExtInfo;
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishDictionarySyncRequest request = new KoubeiCateringDishDictionarySyncRequest();
                dictionary.Name = dictionary.Name;
                dictionary.MerchantId = MerchantId;
                dictionary.CreateUser = "张三";
                dictionary.UpdateUser = "张三";
                dictionary.Status = "open";
                dictionary.ExtInfo = "{\"cateSort\":\"2\",\"cateType\":\"cook\",\"level\":\"1\",\"parentCatetoryId\":\"\"}"; ;

                KoubeiCateringDishDictionarySyncModel model = new KoubeiCateringDishDictionarySyncModel();
                if (string.IsNullOrEmpty(dictionary.DictionaryId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                model.BizType = "catetory";
                model.KbDishDictionary = dictionary;
                request.SetBizModel(model);
                ClientLogger.Info("菜谱字典同步（大类同步）请求信息：" + JsonConvert.SerializeObject(request));
                KoubeiCateringDishDictionarySyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜谱字典同步（大类同步）返回：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;

                }
                else
                {
                    _service.UpdateCtetoryCook(outDishId, response.DictionaryId);
                    aPIResult.State = true;
                    aPIResult.Data = response.DictionaryId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜谱大类同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Creates or updates the store's recipe header, which is always open, never expires and
        /// uses the kbb2c channel. The recipe id comes from IBasicData: an empty id means add,
        /// anything else means update of that id. On success the returned id and name are saved
        /// with UpdateDishCook and the id goes into Data.
        /// </summary>
        public APIResult DishCookSync(string MerchantId, string AppAuthToken,out KbdishCookInfo dishDataOut)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishCookSyncRequest request = new KoubeiCateringDishCookSyncRequest();
                KbdishCookInfo
                dishDictionaryTmp = new KbdishCookInfo();
                // The recipe name is the branch name plus a fixed suffix, or a fixed test name
                // when the current context has no branch name.
                dishDictionaryTmp.CookName = string.IsNullOrEmpty(ClientContext.Current.BranchName) ? "测试门店菜谱1" : ClientContext.Current.BranchName + "门店菜谱";
                dishDictionaryTmp.Status = "open";
                dishDictionaryTmp.PeriodType = "forever";
                dishDictionaryTmp.CookChannel = "kbb2c";
                dishDictionaryTmp.SourceFrom = "source_from";
                dishDictionaryTmp.MerchantId = MerchantId;
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                string cookId = null;
                // The same lookup is repeated in DishCookDetailSync and DishCookShopSync, so all
                // three calls address the recipe IBasicData currently reports.
                var _CookId = _basicData.GetTempCookId();
                if (!string.IsNullOrEmpty(_CookId))
                {
                    cookId = _CookId.ToString();
                }
                // Both creation and modification times are set from the local clock when the call
                // is made.
                dishDictionaryTmp.GmtCreate = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                dishDictionaryTmp.GmtModified = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                dishDictionaryTmp.CookId = cookId;
                KoubeiCateringDishCookSyncModel model = new KoubeiCateringDishCookSyncModel();
                // When the stored id is empty, the CookId sent is null and the platform is asked
                // to create a new recipe.
                if (string.IsNullOrEmpty(dishDictionaryTmp.CookId))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                model.BizType = "cook";
                model.KbDishCook = dishDictionaryTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜谱数据同步请求信息：" + JsonConvert.SerializeObject(request));
                KoubeiCateringDishCookSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜谱数据同步返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;

                }
                else
                {
                    _service.UpdateDishCook(response.KbDishCook.CookId, response.KbDishCook.CookName);
                    aPIResult.State = true;
                    aPIResult.Data = response.KbDishCook.CookId;
                }
                // This is assigned after the if, so the out value is set on both the success and
                // the platform-error paths.
                dishDataOut = response.KbDishCook;
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜谱数据同步", ex);
                // The catch must also assign the out parameter, as C# requires. Null signals that
                // no response was obtained.
                dishDataOut = null;
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Binds dishes to the current recipe as BizType "detail". The caller picks add with type
        /// "0" and update with any other value; a null type throws and yields a failed result. On
        /// success each detail is recorded with UpdateDishCookDetail, and UpdateKbCookSkuPrice is
        /// called once per entry in that detail's price list with the same ids. For example, a dish
        /// with three prices gives one detail write and three price writes.
        /// </summary>
        public APIResult DishCookDetailSync(List<KbdishCookDetailInfo> kbdishCookDetail, string MerchantId, string AppAuthToken,string type)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishCookSyncRequest request = new KoubeiCateringDishCookSyncRequest();
                KbdishCookInfo
                dishDictionaryTmp = new KbdishCookInfo();
                string cookId = null;
                var _CookId = _basicData.GetTempCookId();
                if (!string.IsNullOrEmpty(_CookId))
                {
                    cookId = _CookId.ToString();
                }
                dishDictionaryTmp.KbCookDetailList = kbdishCookDetail;
                // The recipe id comes from IBasicData, as in DishCookSync. An empty stored id is
                // sent as null.
                dishDictionaryTmp.CookId = cookId;
                dishDictionaryTmp.Status = "open";
                dishDictionaryTmp.MerchantId = MerchantId;
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                KoubeiCateringDishCookSyncModel model = new KoubeiCateringDishCookSyncModel();
                if (type.Equals("0"))
                {
                    model.SynType = "add";
                }
                else
                {
                    model.SynType = "update";
                }
                model.BizType = "detail";
                // Flag is cleared on every item before the model is serialized. This changes the
                // caller's list items, which keep the null afterwards.
                kbdishCookDetail.ForEach(i =>
                {
                    i.Flag = null;
                });
                model.KbDishCook = dishDictionaryTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜谱绑定菜品数据同步请求信息：" + JsonConvert.SerializeObject(model));
                KoubeiCateringDishCookSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜谱绑定菜品数据同步返回：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;

                }
                else
                {
                    kbdishCookDetail.ForEach(i =>
                    {
                        // The write-back uses the recipe id echoed in the response, not the one
                        // read from IBasicData.
                        _service.UpdateDishCookDetail(response.KbDishCook.CookId, i.DishId);
                        i.KbCookSkuPriceList.ForEach(j =>
                        {
                            _service.UpdateKbCookSkuPrice(response.KbDishCook.CookId, i.DishId);
                        });
                    });
                    aPIResult.State = true;
                    aPIResult.Data = response.KbDishCook.CookId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜谱数据同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Binds the current recipe to the given shop ids, always as an add with BizType "shop".
        /// The list is sent unchanged, nothing is written back locally, and Data holds the recipe
        /// id echoed by the platform.
        /// </summary>
        public APIResult DishCookShopSync(List<string> ShopId, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishCookSyncRequest request = new KoubeiCateringDishCookSyncRequest();
                KbdishCookInfo
                dishDictionaryTmp = new KbdishCookInfo();
                string cookId = null;
                var _CookId = _basicData.GetTempCookId();
                if (!string.IsNullOrEmpty(_CookId))
                {
                    cookId = _CookId.ToString();
                }
                dishDictionaryTmp.CookId = cookId;
                dishDictionaryTmp.MerchantId = MerchantId;
                dishDictionaryTmp.CreateUser = MerchantId;
                dishDictionaryTmp.UpdateUser = MerchantId;
                dishDictionaryTmp.ShopList = ShopId;
                KoubeiCateringDishCookSyncModel model = new KoubeiCateringDishCookSyncModel();
                model.SynType = "add";

                model.BizType = "shop";
                model.KbDishCook = dishDictionaryTmp;
                request.SetBizModel(model);
                ClientLogger.Info("菜谱绑定门店数据同步请求：" + JsonConvert.SerializeObject(request));
                KoubeiCateringDishCookSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜谱绑定门店数据同步返回：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;

                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.KbDishCook.CookId;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜谱数据同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Looks up one shop's details with the merchant's token and returns MainShopName in Data.
        /// </summary>
        public APIResult QueryShop(string ShopId, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                AlipayOfflineMarketShopQuerydetailRequest request = new AlipayOfflineMarketShopQuerydetailRequest();
                // The JSON biz content is assembled by hand around the shop id instead of through
                // an SDK model.
                request.BizContent = "{\"shop_id\":\"" + ShopId + "\"}";
                AlipayOfflineMarketShopQuerydetailResponse response = client.Execute(request,null,AppAuthToken);
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.MainShopName;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("查询门店数据", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }

        }

        /// <summary>
        /// Fetches the full order for an id with the merchant's token. The notification text is
        /// only logged. On success the raw body goes into Data, and the serialized response is
        /// handed to NewOrderAction. If that local call throws, the catch returns a failed result
        /// even though the remote query worked.
        /// </summary>
        public APIResult QueryOrder(string OrderId, string AppAuthToken,string orderNotify)
        {
            ClientLogger.Info("订单数据：" + orderNotify);
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringOrderInfoQueryRequest request = new KoubeiCateringOrderInfoQueryRequest();
                request.BizContent = "{\"order_id\":\"" + OrderId + "\"}";
                KoubeiCateringOrderInfoQueryResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("订单查询数据返回结果：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.Body;
                    // The whole response, not just the body, is serialized and passed on with the
                    // order id.
                    _service.NewOrderAction(OrderId,JsonConvert.SerializeObject(response));
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("查询订单数据", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Returns the order's TakeNo from the same order query. Callers get only this string, so
        /// an empty result can mean a platform error, a caught exception or an order with no take
        /// number.
        /// </summary>
        public string QueryOrderTableNo(string orderId, string AppAuthToken)
        {
            string takeNo = string.Empty;
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
               "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringOrderInfoQueryRequest request = new KoubeiCateringOrderInfoQueryRequest();
                request.BizContent = "{\"order_id\":\"" + orderId + "\"}";
                KoubeiCateringOrderInfoQueryResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("查询取餐号数据返回结果：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    // TakeNo is read only on a successful response; every other path leaves the
                    // initial empty string.
                    takeNo = response.TakeNo;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("查询订单数据", ex);
            }
            return takeNo;
        }

        /// <summary>
        /// Advances an order on the platform using the given action and action info, and returns
        /// the raw body on success. A notify URL is registered on the request, and nothing is
        /// written locally.
        /// </summary>
        public APIResult OrderSync(string OrderId,string action,string action_info, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringOrderInfoSyncRequest request = new KoubeiCateringOrderInfoSyncRequest();
                KoubeiCateringOrderInfoSyncModel model = new KoubeiCateringOrderInfoSyncModel();
                model.OrderId = OrderId;
                model.Action = action;
                model.ActionInfo = action_info;
                request.SetBizModel(model);
                request.SetNotifyUrl("http://oms.example:9188/home/index");
                ClientLogger.Info("订单操作请求：" + JsonConvert.SerializeObject(model));
                KoubeiCateringOrderInfoSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("订单操作返回结果：" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.Body;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("订单推进同步", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Dispatches one order notification according to the status inside its biz content. Only
        /// PUSH replaces the returned result, with QueryOrder's. Every other status calls one
        /// ISyncService method and returns the fresh APIResult unchanged.
        /// </summary>
        public APIResult PushOrder(string orderNotify)
        {
            APIResult aPIResult = new APIResult();
            // Parsing happens in two stages: first the outer notification, then its biz_content
            // string. Both run before the try, so malformed input throws to the caller.
            OrderNotify orderModel = JsonConvert.DeserializeObject<OrderNotify>(orderNotify);
            Content bizModel = JsonConvert.DeserializeObject<Content>(orderModel.biz_content);
            try
            {
                // PARTIAL_REFUND and any unrecognised status fall through without a local action.
                switch (bizModel.status)
                {
                    case "PUSH":
                        // PUSH signals a new order. The full order is fetched with the current
                        // session's app auth token, and QueryOrder stores it locally.
                        aPIResult = QueryOrder(bizModel.order_id, ClientContext.Current.AuthToken.app_auth_token,"");
                        break;
                    case "CANCEL":
                        // CANCEL, CLOSE and REJECT all end in CancelOrder and differ only in the
                        // reason code passed.
                        _service.CancelOrder(bizModel.order_id, "UserCancel");
                        break;
                    case "CLOSE":
                        _service.CancelOrder(bizModel.order_id, "OrderClose");
                        break;
                    case "RECEIPT":
                        // RECEIPT first queries the take number remotely, then passes it to
                        // ShopReceipt. That number may be empty.
                        _service.ShopReceipt(bizModel.order_id, QueryOrderTableNo(bizModel.order_id, ClientContext.Current.AuthToken.app_auth_token));
                        break;
                    case "REJECT":
                        _service.CancelOrder(bizModel.order_id, "ShopCancel");
                        break;
                    case "REFUND":
                        // REFUND, APPLY_REFUND, REFUNDED and REJECT_REFUND each map to a separate
                        // local refund step keyed by the order id.
                        _service.ReturnComplete(bizModel.order_id);
                        break;
                    case "APPLY_REFUND":
                        _service.ApplyReturn(bizModel.order_id);
                        break;
                    case "DELIVER":
                        _service.OldDeliver(bizModel.order_id);
                        break;
                    case "FINISH":
                        _service.OrderComplete(bizModel.order_id);
                        break;
                    case "REFUNDED":
                        _service.ShopAgreeReturn(bizModel.order_id);
                        break;
                    case "REJECT_REFUND":
                        _service.ShopRegectReturn(bizModel.order_id);
                        break;
                    case "PARTIAL_REFUND":

                        break;

                }
                return aPIResult;
            }
            catch (Exception)
            {
                // Exceptions from a handler are swallowed without logging, and the result as it
                // stood is returned.
                return aPIResult;
            }
        }

        /// <summary>
        /// 菜品估清上报
        /// </summary>
        public APIResult DishWarnUploadSync(List<KbdishEstimatedInfo> dictionary, string MerchantId, string AppAuthToken)
        {
            APIResult aPIResult = new APIResult();
            try
            {
                IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", APPID, APP_PRIVATE_KEY,
                "json", "1.0", "RSA2", ALIPAY_PUBLIC_KEY, CHARSET, false);
                KoubeiCateringDishEstimatedSyncRequest request = new KoubeiCateringDishEstimatedSyncRequest();
                KoubeiCateringDishEstimatedSyncModel model = new KoubeiCateringDishEstimatedSyncModel();
                // The whole estimate list goes up in one request, always as an update with BizType
                // "estimated". There is no add path, nothing is written back, and on success Data
                // holds the raw body.
                model.SynType = "update";
                model.BizType = "estimated";
                model.KbdishEstimatedList = dictionary;
                request.SetBizModel(model);
                ClientLogger.Info("菜品估清请求信息：" + JsonConvert.SerializeObject(model));
                // The merchant's app auth token is passed, as in the other dish sync calls.
                KoubeiCateringDishEstimatedSyncResponse response = client.Execute(request, null, AppAuthToken);
                ClientLogger.Info("菜品估清返回:" + JsonConvert.SerializeObject(response));
                if (response.IsError)
                {
                    aPIResult.State = false;
                    aPIResult.Msg = response.SubMsg;
                }
                else
                {
                    aPIResult.State = true;
                    aPIResult.Data = response.Body;
                }
                return aPIResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("菜品估清", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }
    }
}
