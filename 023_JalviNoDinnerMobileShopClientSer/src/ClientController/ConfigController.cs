/*
 * Serves HTTP GET actions that let a device register, log in, find out which base-data types it
 * needs, and download those types page by page. Most of the work goes to a system-operation
 * service and a download service, both created in the constructor. DownloadData reads a
 * "type|page" string and sends it to the matching download call. For dishes it merges rows that
 * share an ID and type number into one dish that holds a list of specs. For tablet menu pages it
 * builds pages from every dish row plus a remote layout template, numbers them, caches them in
 * GlobalSettings.PadOrderDishPages and serves them in slices. NotifyShopUploadData calls
 * DownloadData again for each required type, posts every batch to a remote upload endpoint, and
 * uses a global in-progress flag so that two uploads do not overlap.
 */
using log4net.Appender;
using Newtonsoft.Json;
using QRCoder;
using JalviNo.Dinner.MobileShop.ClientMiddleware;
using JalviNo.Dinner.MobileShop.ClientMiddleware.Business;
using JalviNo.Dinner.MobileShop.ClientMiddleware.Common;
using JalviNo.Dinner.MobileShop.ClientService.Util;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.SocketInterface;
using JalviNo.SocketBase;
using JALVINO.BCP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Web.Http;

namespace JalviNo.Dinner.MobileShop.ClientService.ClientController
{
    /// <summary>
    /// The only instance state is the two services below. The upload flag, the upload progress text
    /// and the cached tablet pages are shared through GlobalSettings, so they persist across
    /// requests and controller instances.
    /// </summary>
    public class ConfigController : ApiController, IConfig, ISocketServiceBase
    {
        /// <summary>
        /// Used for registration, login, the download-list check (also used by the upload flow) and
        /// the socket-address query.
        /// </summary>
        ISystemOperServices _systemOperServices;

        /// <summary>
        /// Supplies every per-type download call used by DownloadData and IncrementDownloadData,
        /// and the dish page loop inside EditPadDishPageInfo.
        /// </summary>
        IDownloadBaseData _downloadService;

        /// <summary>
        /// Both services come from ServiceFactory on every construction. Web API normally creates a
        /// controller per request, so nothing here is kept between calls except what lives in
        /// GlobalSettings.
        /// </summary>
        public ConfigController()
        {
            _systemOperServices = ServiceFactory.CreateService<ISystemOperServices>();

            _downloadService = ServiceFactory.CreateService<IDownloadBaseData>();
        }

        [HttpGet]
        public APIResult  GetAppEposConfig()
        {
            // No service call is made. The caller only receives success, with the client ID in
            // Code.
            APIResult objRes = new APIResult() { State = true,Code= GlobalSettings.GetClientID()   };
            return objRes;
        }

        [HttpGet]
        public APIResult Regist(string uuid, string name, string deviceType = null)
        {
            // A caller that leaves out deviceType is registered as "EPos"; an empty string is kept
            // as it is, because only null is replaced.
            if (deviceType == null)
            {
                deviceType = "EPos";
            }
            APIResult res = new APIResult();

            NetworkMiddleware.Model.Request<DefaultRequest> param = new NetworkMiddleware.Model.Request<DefaultRequest>
            {
                DeviceId = uuid,
                DeviceName = name,
                DeviceType = deviceType
            };

            APIResult result = _systemOperServices.Regist(param);

            // Code is overwritten after the service returns, so the caller always gets the local
            // client ID, whatever Code the registration service set.
            result.Code = GlobalSettings.GetClientID();

            return result;
        }

        [HttpGet]
        public APIResult Login(string uuid, string id, string pwd, string appversion)
        {
            APIResult res = new APIResult();

            NetworkMiddleware.Model.Request<DefaultRequest> param = new NetworkMiddleware.Model.Request<DefaultRequest>();
            param.Data = new DefaultRequest();
            // The credentials are not placed in the request's DeviceId. They go in as a JSON
            // string in Content, with the keys id, pwd, uuid and appversion taken from the
            // anonymous type's property names.
            param.Data.Content = JsonConvert.SerializeObject(new { id, pwd, uuid, appversion });

            return _systemOperServices.Login(param);
        }

        [HttpGet]
        public APIResult CheckDownloadList(string uuid, string clientCacheVersion)
        {
            APIResult res = new APIResult();

            // The device ID and the client's cached data version are passed through unchanged, and
            // the service's answer is returned as it is. NotifyShopUploadData relies on the same
            // call, expecting Data to be the list of type names.
            NetworkMiddleware.Model.Request<DefaultRequest> param = new NetworkMiddleware.Model.Request<DefaultRequest>
            {
                DeviceId = uuid,
                Version = clientCacheVersion
            };

            return _systemOperServices.CheckDownloadList(param);
        }

        [HttpGet]
        public APIResult DownloadData(string uuid, string dataType, int pageCnt = 0)
        {
            // Starts as success so that the default case has something to switch to failure. Every
            // known type replaces this object with the service's own result.
            APIResult result = new APIResult() { State = true };

            int actualPageCnt = pageCnt;

            var currentPageIndex = 1;

            // dataType may carry a page index after a pipe. "Dishinfos|3" becomes type "Dishinfos"
            // with page 3, and "Dishinfos|abc" falls back to page 1. A plain "Dishinfos" stays on
            // page 1. Text after a second pipe is ignored.
            if (dataType.IndexOf("|") >= 0)
            {
                var dataTypeArr = dataType.Split('|');

                if (dataTypeArr.Length > 1)
                {
                    dataType = dataTypeArr[0];

                    // int.TryParse sets currentPageIndex to 0 when parsing fails, so the explicit
                    // reset is what keeps page 1 as the fallback instead of page 0.
                    if (!int.TryParse(dataTypeArr[1], out currentPageIndex))
                    {
                        currentPageIndex = 1;
                    }
                }
            }

            NetworkMiddleware.Model.Request<DefaultRequest> param = new NetworkMiddleware.Model.Request<DefaultRequest>
            {
                DeviceId = uuid,
            };

            param.PageIndex = currentPageIndex;
            // A page count of zero or less leaves PageSize at the request's own default.
            // NotifyShopUploadData always passes 150 here.
            if (actualPageCnt > 0)
            {
                param.PageSize = actualPageCnt;
            }

            #region 调用接口

            // methodname is kept only so the fallback error message after the switch can name the
            // call that failed.
            var methodname = "";
            switch (dataType)
            {
                case "PrintProject":
                    methodname = "GetPrintProject";
                    result = _downloadService.GetPrintProject(param);
                    break;
                case "TableArea":
                    methodname = "GetTableArea";
                    result = _downloadService.GetTableArea(param);
                    break;
                case "TableType":
                    methodname = "GetTableType";
                    result = _downloadService.GetTableType(param);
                    break;
                case "Tables":
                    methodname = "GetTables";
                    result = _downloadService.GetTables(param);
                    break;
                case "TableWay":
                    methodname = "GetShareTableWayInfo";
                    result = _downloadService.GetShareTableWayInfo(param);
                    break;
                case "Dishinfos":
                    methodname = "GetDishs";
                    result = _downloadService.GetDishs(param);
                    // With no result or no data there is nothing to merge, and the service's
                    // result passes through unchanged.
                    if (result == null || result.Data == null)
                    {
                        break;
                    }

                    // Serializing and then deserializing turns the untyped Data into typed dish
                    // rows, whatever concrete type the service returned.
                    var dataList = JsonConvert.DeserializeObject<List<PageDishModel>>(JsonConvert.SerializeObject(result.Data));

                    // Rows are split by category. "1" rows act as top-level groups and "0" rows as
                    // subgroups; EditPadDishPageInfo links them by seriesno and TypeNo. Rows with
                    // a blank category are dishes, and rows with any other category value are
                    // dropped from the result.
                    var dataMaxGrade = dataList.Where(p => p.category == "1").ToList();
                    var dataMinGrade = dataList.Where(p => p.category == "0").ToList();
                    var dataNormalGrade = dataList.Where(p => string.IsNullOrWhiteSpace(p.category)).ToList();

                    // Dishes are merged on the pair of ID and TypeNo. For example, two rows with
                    // ID "A", TypeNo "T1" and DishSpec "Small" and "Large" become one dish. It
                    // keeps the first row's top-level fields and gets Spec [Small, Large].
                    var removeDuplicateList = new List<PageDishModel>();
                    foreach (var dishItem in dataNormalGrade)
                    {
                        #region 取联合ID

                        // piny is normalised to lower case, and a null or blank value becomes "".
                        // This happens before the duplicate check, so every row is normalised,
                        // including rows that are later folded into an earlier dish.
                        dishItem.piny = string.IsNullOrWhiteSpace(dishItem.piny) ? "" : dishItem.piny.ToLower();
                        if (string.IsNullOrWhiteSpace(dishItem.Code))
                        {
                            // A dish with no Code uses its ID as Code.
                            dishItem.Code = dishItem.ID;
                        }

                        #endregion 取联合ID

                        PageDishModel dish = removeDuplicateList.FirstOrDefault(d => d.ID == dishItem.ID && d.TypeNo == dishItem.TypeNo);
                        if (dish == null)
                        {
                            removeDuplicateList.Add(dishItem);
                            #region MyRegion

                            // The first row of a dish turns its own DishSpec into the first Spec
                            // entry. This entry copies WarnCount but not OldPrice, while the
                            // entries added in the merge branch below copy OldPrice but not
                            // WarnCount.
                            if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                            {
                                SpecModel spec = new SpecModel();
                                spec.Name = dishItem.DishSpec;
                                spec.Price = dishItem.Price;
                                spec.SaleOut = dishItem.SaleOut;
                                spec.WarnCount = dishItem.WarnCount;
                                spec.DiscountInfo = dishItem.DiscountInfo;
                                spec.Promotions = dishItem.Promotions;
                                spec.bind_table_typenos = dishItem.bind_table_typenos;
                                if (dishItem.Spec == null)
                                {
                                    dishItem.Spec = new List<SpecModel>();
                                }
                                dishItem.Spec.Add(spec);
                            }

                            #endregion MyRegion
                        }
                        else
                        {
                            // A later duplicate adds only its spec to the dish already kept. If
                            // that duplicate has no DishSpec, the row is discarded and nothing of
                            // it remains.
                            if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                            {
                                SpecModel spec = new SpecModel();
                                spec.Name = dishItem.DishSpec;
                                spec.Price = dishItem.Price;
                                spec.OldPrice = dishItem.OldPrice;
                                spec.SaleOut = dishItem.SaleOut;
                                spec.DiscountInfo = dishItem.DiscountInfo;
                                spec.Promotions = dishItem.Promotions;
                                spec.bind_table_typenos = dishItem.bind_table_typenos;
                                if (dish.Spec == null)
                                {
                                    dish.Spec = new List<SpecModel>();
                                }
                                dish.Spec.Add(spec);
                            }
                        }
                    }

                    // The group rows are appended after all the merged dishes, so the list reads:
                    // dishes first, then category "1" rows, then category "0" rows.
                    if (dataMaxGrade != null && dataMaxGrade.Count() > 0)
                    {
                        removeDuplicateList.AddRange(dataMaxGrade);
                    }

                    if (dataMinGrade != null && dataMinGrade.Count() > 0)
                    {
                        removeDuplicateList.AddRange(dataMinGrade);
                    }

                    result.Data = removeDuplicateList;
                    // DataCount counts the merged dishes plus the group rows, not the raw rows.
                    // NotifyShopUploadData stops reading a type when this drops to zero.
                    result.DataCount = removeDuplicateList.Count();
                    break;

                case "EatWays":
                    methodname = "GetEatWays";
                    result = _downloadService.GetEatWays(param);
                    break;

                case "Suits":
                    methodname = "GetSuits";
                    result = _downloadService.GetSuits(param);
                    break;

                case "PayConfig":
                    methodname = "GetPayConfig";
                    result = _downloadService.GetPayConfig(param);
                    break;

                case "TeaFee":
                    methodname = "GetTeaFee";
                    result = _downloadService.GetTeaFee(param);
                    break;

                case "publicBehaviors":
                    methodname = "GetPublicBehaviors";
                    result = _downloadService.GetPublicBehaviors(param);
                    break;

                case "ShiBie":
                    methodname = "GetShiBie";
                    result = _downloadService.GetShiBie(param);
                    break;

                case "MaterialSeries":
                    methodname = "GetMaterialSeries";
                    result = _downloadService.GetMaterialSeries(param);
                    break;

                case "PaihaoTypes":
                    methodname = "GetPaihaoTypes";
                    result = _downloadService.GetPaihaoTypes(param);
                    break;

                case "Permission":
                    methodname = "GetPermission";
                    result = _downloadService.GetPermission(param);
                    break;

                case "WarehouseInfo":
                    methodname = "GetWarehouseInfo";
                    result = _downloadService.GetWarehouseInfo(param);
                    break;

                case "PadPages":
                    methodname = "PadPages";
                    // Tablet pages are not fetched from the download service; they are built or
                    // read from the cache by EditPadDishPageInfo.
                    result = EditPadDishPageInfo(param);
                    var padPages = result.Data as List<MenuPageModel>;
                    // A null Data, or a Data that is not a page list, counts as zero pages.
                    result.DataCount = padPages == null ? 0 : padPages.Count;
                    break;

                case "Marketers":
                    methodname = "GetMarketers";
                    result = _downloadService.GetMarketers(param);
                    break;

                case "DishTypes":
                    methodname = "GetDishTypes";
                    result = _downloadService.GetDishTypes(param);
                    break;

                // An unknown type fails with a user-facing message that names the type. methodname
                // stays empty, and the fallback check below does not run because Msg is already
                // set.
                default:
                    result.State = false;
                    result.Msg = string.Format("门店未对接【{0}】下载接口！\r\n建议：重启【门店/APP】尝试升级或联系售后处理！", dataType);
                    break;
            }

            #endregion 调用接口

            // A service that reports failure without a message gets a generic one: a fixed text
            // for tablet pages, or the name of the download call for every other type.
            if (!result.State && string.IsNullOrWhiteSpace(result.Msg))
            {
                if (methodname == "PadPages")
                {
                    result.Msg = "基础数据下载：中间服务编辑平板版式异常";
                }
                else
                {
                    result.Msg = string.Format("[IDownloadBaseData：{0}]接口报错", methodname);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds tablet menu pages and returns one slice of them. If
        /// GlobalSettings.PadOrderDishPages already holds pages, the requested slice is served
        /// directly. Otherwise it fetches every dish page, groups the rows, gets a layout template
        /// from the remote server, builds and numbers the pages, caches them and serves a slice.
        /// Data stays null when nothing could be built.
        /// </summary>
        private APIResult EditPadDishPageInfo(NetworkMiddleware.Model.Request<DefaultRequest> param)
        {
            var result = new APIResult();
            result.State = true;
            result.Data = null;

            var code = "";

            try
            {
                // Nothing in this class clears the cache. Once it is filled, every later call is
                // served from it, and new dish data is not read again here.
                if (GlobalSettings.PadOrderDishPages != null && GlobalSettings.PadOrderDishPages.Count()>0)
                {
                    result.Data = DownLoadOrderDishPages(param, out code);
                    result.Code = code;
                    ClientLogger.Info($"EditPadDishPageInfo: 通过缓存分页下载--para：{param.PageIndex}---result：{result.Code}");
                    return result;
                }
            }
            catch(Exception ex)
            {
                // A failure on the cached path is only logged, and control falls through to a full
                // rebuild.
                ClientLogger.Info($"EditPadDishPageInfo: 通过缓存分页下载--发生异常", ex);
            }

            
            try
            {
                //从中间服务获取数据
                var listData = new List<PageDishModel>();
                // Keeps requesting dish pages for as long as the service answers with Code
                // "notend", raising param.PageIndex each time. For example, answers of "notend",
                // "notend" and then anything else collect pages 1, 2 and 3.
                while (true)
                {
                    var dataResult = _downloadService.GetDishs(param);

                    // A null answer ends the loop, and the rows collected so far are still used.
                    if (dataResult == null) break;

                    if (dataResult.Data != null)
                    {
                        var oneBatchDataList = JsonConvert.DeserializeObject<List<PageDishModel>>(JsonConvert.SerializeObject(dataResult.Data));

                        listData.AddRange(oneBatchDataList);
                    }

                    if (dataResult.Code != "notend") break;

                    param.PageIndex += 1;
                }
                // The page index is reset after the loop, so the slice served from the freshly
                // built cache at the end is page 1, whatever index the caller asked for.
                param.PageIndex = 1;

                //过滤数据，从中间服务获取分类顺序，计算分页信息
                if (listData.Count > 0)
                {
                    // For these four product codes, rows are ordered by seriesno and then TypeNo
                    // before grouping. For any other product they stay in the order the service
                    // returned them.
                    if (MobileCofingContext.Current.SetupProduct == ProductCodes.Epos
                        || MobileCofingContext.Current.SetupProduct == ProductCodes.EposFast
                        || MobileCofingContext.Current.SetupProduct == ProductCodes.EposLite
                        || MobileCofingContext.Current.SetupProduct == ProductCodes.Swaiter)
                    {
                        listData = listData.OrderBy(d => d.seriesno).ThenBy(d => d.TypeNo).ToList();
                    }

                    try
                    {
                        #region 从中间服务获取菜品随机分页模板数据

                        // The template service is on the test server's base address when
                        // ClientContext.IsTest is set, and on the publish server's address
                        // otherwise.
                        string serviceDeploymentType = "";
                        if (ClientContext.IsTest)
                        {
                            serviceDeploymentType = ClientContext.Config.TestServer.WWW;
                        }
                        else
                        {
                            serviceDeploymentType = ClientContext.Config.PublishServer.WWW;
                        }

                        var clientGuestno = GlobalSettings.GetClientID();
                        var tenantcode = "";
                        var branchno = "";
                        if (MobileCofingContext.Current.SetupProduct == ProductCodes.Epos
                            || MobileCofingContext.Current.SetupProduct == ProductCodes.EposFast
                            || MobileCofingContext.Current.SetupProduct == ProductCodes.EposLite)
                        {
                            // For these product codes, the client ID holds the tenant code in its
                            // first eight characters and the branch number in the rest. For
                            // example, "ABCDEFGH12" gives tenant "ABCDEFGH" and branch "12". An ID
                            // of exactly eight characters leaves the branch empty, which is then
                            // set to "888".
                            tenantcode = clientGuestno.Substring(0, 8);
                            if (clientGuestno.Length > 8)
                            {
                                branchno = clientGuestno.Substring(8, clientGuestno.Length - 8);
                            }

                            if (string.IsNullOrEmpty(branchno))
                            {
                                branchno = "888";
                            }
                        }
                        else
                        {
                            // For any other product, the whole client ID is the tenant code and
                            // the branch comes from the configuration context.
                            tenantcode = clientGuestno;
                            branchno = MobileCofingContext.Current.BranchNo;
                        }

                        // Trailing slashes are trimmed from the base address so that exactly one
                        // slash comes before the API path.
                        var serviceUrlForPadTemplate = serviceDeploymentType.TrimEnd(new char[] { '/' }) + "/api/ServerInfo/GetBaseCategoryMenuSettingDataForPad?tenantcode=" + tenantcode + "&branchno=" + branchno;

                        ClientLogger.Info($"获取菜品板式---请求地址:{serviceUrlForPadTemplate}");
                        var response=APIUtil.GetRequest(serviceUrlForPadTemplate);
                        List<PadDishMenuTemplate> tempData=null;
                        if (!string.IsNullOrEmpty(response))
                        {
                            ClientLogger.Info("EditPadDishPageInfo return:" + response);
                            // From here on, result is the template service's response object. Its
                            // State and Msg are what DownloadData's caller receives; only Data and
                            // Code are overwritten further down.
                            result = JsonConvert.DeserializeObject<APIResult>(response);
                            if (result.Data != null)
                            {
                                tempData = JsonConvert.DeserializeObject<List<PadDishMenuTemplate>>(JsonConvert.SerializeObject(result.Data));
                            }
                        }
                        // With no response, no data or an empty list, one default template with
                        // MenuType "1" is used. Every subgroup then falls back to a single dish
                        // per page.
                        if (tempData == null || tempData.Count <= 0)
                        {
                            tempData = new List<PadDishMenuTemplate>();
                            tempData.Add(new PadDishMenuTemplate { MenuType = "1" });
                        }

                        #endregion

                        #region 获取分类菜品模板

                        // After the fallback above, the list always has at least one entry, so
                        // this block always runs.
                        if (tempData != null && tempData.Count > 0)
                        {
                            List<MenuPageModel> calcFinalPageData = new List<MenuPageModel>();
                            // These three are deferred LINQ queries, not lists. They are evaluated
                            // again each time they are enumerated. The merge loop changes fields
                            // such as piny, Code and Spec but not category, so the grouping stays
                            // the same.
                            var dataMaxGrade = listData.Where(p => p.category == "1");
                            var dataMinGrade = listData.Where(p => p.category == "0");
                            var dataNormalGrade = listData.Where(p => string.IsNullOrWhiteSpace(p.category));

                            var removeDuplicateList = new List<PageDishModel>();
                            foreach (var dishItem in dataNormalGrade)
                            {
                                #region 取联合ID

                                dishItem.piny = string.IsNullOrWhiteSpace(dishItem.piny) ? "" : dishItem.piny.ToLower();
                                if (string.IsNullOrWhiteSpace(dishItem.Code))
                                {
                                    dishItem.Code = dishItem.ID;
                                }

                                #endregion 取联合ID

                                var dish = removeDuplicateList.FirstOrDefault(d => d.ID == dishItem.ID && d.TypeNo == dishItem.TypeNo);
                                if (dish == null)
                                {
                                    removeDuplicateList.Add(dishItem);
                                    #region MyRegion

                                    if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                                    {
                                        SpecModel spec = new SpecModel();
                                        spec.Name = dishItem.DishSpec;
                                        spec.Price = dishItem.Price;
                                        spec.SaleOut = dishItem.SaleOut;
                                        spec.WarnCount = dishItem.WarnCount;
                                        spec.DiscountInfo = dishItem.DiscountInfo;
                                        spec.Promotions = dishItem.Promotions;
                                        spec.bind_table_typenos = dishItem.bind_table_typenos;
                                        if (dishItem.Spec == null)
                                        {
                                            dishItem.Spec = new List<SpecModel>();
                                        }
                                        dishItem.Spec.Add(spec);
                                    }

                                    #endregion MyRegion
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                                    {
                                        SpecModel spec = new SpecModel();
                                        spec.Name = dishItem.DishSpec;
                                        spec.Price = dishItem.Price;
                                        spec.OldPrice = dishItem.OldPrice;
                                        spec.SaleOut = dishItem.SaleOut;
                                        spec.DiscountInfo = dishItem.DiscountInfo;
                                        spec.Promotions = dishItem.Promotions;
                                        spec.bind_table_typenos = dishItem.bind_table_typenos;
                                        if (dish.Spec == null)
                                        {
                                            dish.Spec = new List<SpecModel>();
                                        }
                                        dish.Spec.Add(spec);
                                    }
                                }
                            }

                            #region 按分类进行初步数据组合

                            // Pages are produced top group by top group, in list order. A subgroup
                            // belongs to a top group when its seriesno equals the group's ID.
                            // Subgroups with no matching top group, and dishes whose TypeNo
                            // matches no such subgroup, appear on no page.
                            foreach (var bigItem in dataMaxGrade)
                            {
                                var minData = dataMinGrade.Where(t => t.seriesno == bigItem.ID);

                                if (minData != null && minData.Count() > 0)
                                {
                                    foreach (var smallItem in minData)
                                    {
                                        // The template is chosen by the subgroup's own ID first,
                                        // then by its parent's ID (the subgroup's seriesno), and
                                        // finally by a default of MenuType "1".
                                        var templateConfig = tempData.FirstOrDefault(m => m.DishCategoryId == smallItem.ID);
                                        if (templateConfig == null)
                                        {
                                            templateConfig = tempData.FirstOrDefault(m => m.DishCategoryId == smallItem.seriesno);
                                            if (templateConfig == null)
                                            {
                                                templateConfig = new PadDishMenuTemplate();
                                                templateConfig.MenuType = "1";
                                            }
                                        }

                                        // A subgroup's dishes are the merged dishes whose TypeNo
                                        // equals the subgroup's ID. A subgroup with no dishes adds
                                        // no pages.
                                        var dishDataList = removeDuplicateList.Where(d => d.TypeNo == smallItem.ID);

                                        if (dishDataList != null && dishDataList.Count() > 0)
                                        {
                                            var templatePageData = CalcMenuPages(templateConfig, dishDataList.ToList());
                                            if (templatePageData != null && templatePageData.Count() > 0)
                                            {
                                                calcFinalPageData.AddRange(templatePageData);
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion 按分类进行初步数据组合

                            if (calcFinalPageData != null && calcFinalPageData.Count > 0)
                            {
                                #region 重新排序，获取最终数据

                                // Pages are numbered 1, 2, 3 … across all subgroups in the order
                                // they were built, so the numbers run through the whole menu, not
                                // per subgroup.
                                var curIndex = 1;
                                foreach (var smallItem in calcFinalPageData)
                                {
                                    smallItem.PageNumber = curIndex;
                                    curIndex += 1;
                                }
                                // The numbered pages become the shared cache that the
                                // short-circuit at the top of this method and
                                // DownLoadOrderDishPages read from.
                                GlobalSettings.PadOrderDishPages = calcFinalPageData;
                                #endregion

                                result.Data = DownLoadOrderDishPages(param, out code);
                                result.Code = code;
                            }
                        }

                        #endregion 获取分类菜品模板
                    }
                    catch (Exception ex)
                    {
                        // Errors while fetching the template or building pages are only logged.
                        // result keeps whatever state it had at that point, which may already be
                        // the template service's response.
                        ClientLogger.Info("GetBaseCategoryMenuSettingDataForPad error", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers the dish fetch loop and anything that escapes the inner
                // handler, and turns the exception message into a failure.
                result.State = false;
                result.Msg = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Splits one subgroup's dishes into pages of a fixed size chosen by the template's
        /// MenuType. Every page carries the series and type labels of the first dish. Returns null
        /// for a null template, an empty list or any exception, and the caller skips null.
        /// </summary>
        private List<MenuPageModel> CalcMenuPages(PadDishMenuTemplate templateModel, List<PageDishModel> dishList)
        {
            try
            {
                #region 参数合法性检测

                if (templateModel == null)
                {
                    return null;
                }

                if (dishList == null || dishList.Count <= 0)
                {
                    return null;
                }

                #endregion 参数合法性检测

                #region 生成分页数据

                var tempLists = new List<MenuPageModel>();

                // Labels come only from the first dish. The caller passes dishes that share one
                // TypeNo, so the type labels hold for the whole list.
                var curSeriesNo = dishList[0].seriesno;
                var curSeriesName = dishList[0].seriesname;

                var curTypeNo = dishList[0].TypeNo;
                var curTypeName = dishList[0].Type;

                var dataCount = dishList.Count();
                var takeCount = 1;

                // Maps each layout code to the number of dishes per page. Any code not listed,
                // including null, gets one dish per page.
                switch (templateModel.MenuType)
                {
                    case "1":
                        takeCount = 1;
                        break;

                    case "2":
                        takeCount = 3;
                        break;

                    case "3":
                        takeCount = 3;
                        break;

                    case "4":
                        takeCount = 6;
                        break;

                    case "5":
                        takeCount = 2;
                        break;

                    case "6":
                        takeCount = 4;
                        break;

                    case "7":
                        takeCount = 6;
                        break;

                    case "8":
                        takeCount = 9;
                        break;

                    case "9":
                        takeCount = 12;
                        break;

                    case "10":
                        takeCount = 1;
                        break;

                    case "11":
                        takeCount = 1;
                        break;

                    case "12":
                        takeCount = 3;
                        break;

                    default:
                        takeCount = 1;
                        break;
                }

                // This is rounding-up division. For example, 7 dishes with MenuType "6" (4 per
                // page) gives 7 % 4 = 3, so 7 / 4 + 1 = 2 pages, holding 4 and 3 dishes.
                var pageCnt = (dataCount % takeCount) == 0 ? (dataCount / takeCount) : (dataCount / takeCount) + 1;

                for (var curPageIndex = 0; curPageIndex < pageCnt; curPageIndex++)
                {
                    // Page curPageIndex takes dishes from curPageIndex × takeCount up to takeCount
                    // of them. With 4 per page, page 1 (index 1) takes dishes 5 to 8.
                    var dishItems = dishList.Skip(curPageIndex * takeCount)
                                             .Take(takeCount);

                    if (dishItems != null && dishItems.Count() > 0) //每一行数据
                    {
                        // A short final page in a layout of four or fewer per page gets a
                        // replacement layout based on how many dishes it holds: 3 gives "2", 2
                        // gives "5", and 1 gives "1". In the 7-dish example, the second page (3
                        // dishes) becomes "2". Layouts of 6, 9 or 12 per page keep their code even
                        // when the last page is short.
                        if (takeCount <= 4 && dishItems.Count() < takeCount)
                        {
                            string curMenuType = "1";
                            if (dishItems.Count() == 3)
                            {
                                curMenuType = "2";
                            }
                            else if (dishItems.Count() == 2)
                            {
                                curMenuType = "5";
                            }

                            MenuPageModel result = new MenuPageModel()
                            {
                                MenuType = curMenuType,
                                DishSeriesNo = curSeriesNo,
                                DishSeriesName = curSeriesName,
                                DishTypeNo = curTypeNo,
                                DishTypeName = curTypeName,
                                Items = dishItems.ToList()
                            };

                            tempLists.Add(result);
                        }
                        else
                        {
                            MenuPageModel result = new MenuPageModel()
                            {
                                MenuType = templateModel.MenuType,
                                DishSeriesNo = curSeriesNo,
                                DishSeriesName = curSeriesName,
                                DishTypeNo = curTypeNo,
                                DishTypeName = curTypeName,
                                Items = dishItems.ToList()
                            };

                            tempLists.Add(result);
                        }
                    }
                }

                return tempLists;

                #endregion 生成分页数据
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the null return makes the caller add no pages
                // for this subgroup.
                ClientLogger.Info(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Serves one slice of the cached pages. code is "notend" while more pages remain after
        /// this slice, and "PadPages" otherwise. For example, with 25 cached pages and a page size
        /// of 10, PageIndex 2 returns pages 11–20 with "notend" (2 × 10 = 20 &lt; 25). PageIndex 3
        /// returns pages 21–25 with "PadPages" (30 ≥ 25).
        /// </summary>
        private List<MenuPageModel> DownLoadOrderDishPages(NetworkMiddleware.Model.Request<DefaultRequest> param, out string code)
        {
            code = "PadPages";
            try
            {
                if (GlobalSettings.PadOrderDishPages != null && GlobalSettings.PadOrderDishPages.Count > 0)
                {
                    // The slice size comes from a local setting, not from param.PageSize, so the
                    // 150 that the upload flow passes to DownloadData does not apply to tablet
                    // pages.
                    var pageSize = LocalDataUtil.GetDownLoadPageSizeSetting();

                    var dataResult =
                        GlobalSettings.PadOrderDishPages.Skip((param.PageIndex - 1) * pageSize)
                                                        .Take(pageSize)
                                                        .ToList();
                    if (param.PageIndex * pageSize < GlobalSettings.PadOrderDishPages.Count)
                    {
                        code = "notend";
                    }
                    return dataResult;
                }

                // With an empty cache, or on any exception, the result is null and code stays
                // "PadPages".
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uploads the shop's base data to the remote server. It asks which types are needed, then
        /// calls DownloadData for each type page by page and posts every non-empty page. At the end
        /// it posts a summary mark with per-type counts. Only one upload runs at a time, tracked by
        /// GlobalSettings.IsUploadingDataFromShop, and other callers meanwhile receive the current
        /// progress text.
        /// </summary>
        [HttpGet]
        public APIResult NotifyShopUploadData(string uuid, string deviceType, string requestMode)
        {
            APIResult result = new APIResult() { State = true, Msg = "已通知门店上传数据" };
            var startedUpload = false;

            try
            {
                #region 检查是否正在上传中

                // While another upload is running, this call fails straight away with the current
                // progress text (or a generic wait message) and leaves the shared flag untouched.
                if (GlobalSettings.IsUploadingDataFromShop)
                {
                    result.State = false;

                    if (!string.IsNullOrWhiteSpace(GlobalSettings.UploadingDataProcess))
                    {
                        result.Msg = GlobalSettings.UploadingDataProcess;
                    }
                    else
                    {
                        result.Msg = "基础数据上传中，请稍后...";
                    }

                    return result;
                }
                else
                {
                    GlobalSettings.IsUploadingDataFromShop = true;
                    // startedUpload records that this call set the flag. The finally block
                    // therefore clears the flag and the progress text only for the upload that
                    // owns them, including on every early return below.
                    startedUpload = true;
                }

                #endregion 检查是否正在上传中

                #region 检测数据版本是否相同

                // The request carries no device ID or version; whatever list the service returns
                // for it decides which types are uploaded.
                NetworkMiddleware.Model.Request<DefaultRequest> param = new NetworkMiddleware.Model.Request<DefaultRequest>();

                APIResult dataResult = _systemOperServices.CheckDownloadList(param);

                #region 数据版本不相同

                // If there is no list, nothing is uploaded and the initial success message is
                // returned.
                if (dataResult != null && dataResult.Data != null)
                {
                    // One timestamp and one lock number are shared by every batch and by the final
                    // mark, which ties them to the same upload run.
                    var dtString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    var lockno = GlobalSettings.GetClientID();

                    var dataTypeCntInfo = new List<BaseDataUploadCountModel>();

                    #region 上传组件

                    string serviceDeploymentType = "";
                    if (ClientContext.IsTest)
                    {
                        serviceDeploymentType = ClientContext.Config.TestServer.WWW;
                    }
                    else
                    {
                        serviceDeploymentType = ClientContext.Config.PublishServer.WWW;
                    }
                    var serviceUrl = serviceDeploymentType.TrimEnd(new char[] { '/' }) + "/api/UploadBaseData/SaveData";
                    ClientLogger.Info(string.Format("基础数据上传---请求地址:{0}", serviceUrl));

                    // Data is expected to be a List<string> of type names in the form DownloadData
                    // accepts. Any exception from this point on is caught below and reported as a
                    // failure.
                    var dataTypeListData = dataResult.Data as List<string>;

                    #endregion

                    var dataListCnt = dataTypeListData.Count();
                    var curCnt = 0;
                    var uploadInfo = "";
                    foreach (var dataType in dataTypeListData)
                    {
                        #region process

                        curCnt += 1;
                        // Progress reads as "current/total" plus a display label, for example 3/17
                        // for the third of seventeen types. It is stored globally so that a
                        // concurrent caller rejected above can show it.
                        uploadInfo = string.Format("数据上传：{0}/{1} {2}", curCnt, dataListCnt, getdownloadinginfo(dataType));
                        ClientLogger.Info("【Upload】" + uploadInfo);

                        GlobalSettings.UploadingDataProcess = uploadInfo;

                        #endregion process

                        APIResult uploadResult = null;

                        #region 一个个类型上传

                        var curIndex = 1;

                        #region 循环取数据
                        while (true)
                        {
                            ClientLogger.Info(string.Format("【Upload】 {0} 第{1}页", uploadInfo, curIndex));
                            var paramModel = new BaseDataParamModel();

                            #region 取数据

                            paramModel.Code = dataType;
                            paramModel.LockNo = lockno;
                            paramModel.DateTimeTxt = dtString;
                            // For the last type, every batch sends a completion marker instead of
                            // the progress text as UploadingDataProcess. The marker also replaces
                            // the uploadInfo used in later log lines.
                            if (curCnt == dataListCnt)
                            {
                                uploadInfo = "##上传完成##";
                            }
                            paramModel.UploadingDataProcess = uploadInfo;

                            // This builds the "type|page" form that DownloadData parses, for
                            // example "Tables|2", with 150 rows per page.
                            var paramdataType = dataType + "|" + curIndex.ToString();
                            uploadResult = DownloadData(uuid, paramdataType, 150);

                            #endregion 取数据

                            // A failed download stops the whole upload and returns that download's
                            // result. No summary mark is posted, and the finally block still
                            // releases the flag.
                            if (!uploadResult.State)
                            {
                                return uploadResult;
                            }
                            else if (uploadResult.DataCount <= 0)
                            {
                                break;
                            }
                            else
                            {
                                #region record info

                                // Counts are accumulated per type over all its pages for the
                                // summary mark. For example, pages of 150 and 40 rows record 190.
                                var existInfo = dataTypeCntInfo.FirstOrDefault(d => d.DataType == dataType);
                                if (existInfo != null)
                                {
                                    existInfo.DataCount += uploadResult.DataCount;
                                }
                                else
                                {
                                    dataTypeCntInfo.Add(new BaseDataUploadCountModel
                                    {
                                        DataType = dataType,
                                        DataCount = uploadResult.DataCount
                                    });
                                }
                                #endregion

                                paramModel.Data = uploadResult.Data;

                                ClientLogger.Info(string.Format("【Upload】执行上传接口---请求地址:{0}, 数据类型：{1}, 数量：{2} ", serviceUrl, dataType, uploadResult.DataCount));
                                // Each page is posted as JSON together with the shared lock number
                                // and timestamp.
                                var response = APIUtil.PostRequest(serviceUrl, JsonConvert.SerializeObject(paramModel));

                                // An empty response is treated as a connection failure, and a
                                // remote State of false as a failure for this type. Either one
                                // ends the upload with no summary mark.
                                if (string.IsNullOrWhiteSpace(response))
                                {
                                    result.State = false;
                                    result.Msg = "连接服务器失败，请退出后重试！";
                                    return result;
                                }
                                else
                                {
                                    var resultModel = JsonConvert.DeserializeObject<APIResult>(response);
                                    if (!resultModel.State)
                                    {
                                        result.State = false;
                                        result.Msg = string.Format("【{0}】上传失败！", dataType);
                                        return result;
                                    }
                                }

                                // The next page is requested only while the download answered
                                // "notend"; any other Code ends this type after the page just
                                // uploaded.
                                if (uploadResult == null || uploadResult.Code != "notend")
                                {
                                    break;
                                }
                            }
                            curIndex++;
                        }
                        #endregion
                        #endregion 一个个类型上传
                    }

                    #region 调用接口上传，上传完毕进行确认

                    // Once every type is done, a result mark with ResultFlag "1", the per-type
                    // counts, the branch and the device type is posted. Its response is not
                    // inspected, and the mark itself is returned as Data.
                    serviceUrl = serviceDeploymentType.TrimEnd(new char[] { '/' }) + "/api/UploadBaseData/SaveUploadResultMark";
                    ClientLogger.Info(string.Format("基础数据结果上传---请求地址:{0}", serviceUrl));
                    var paramModelResult = new BaseDataUploadResultModel();
                    paramModelResult.DateTimeTxt = dtString;
                    paramModelResult.LockNo = lockno;
                    paramModelResult.ResultFlag = "1";
                    paramModelResult.DataTypeCntInfo = dataTypeCntInfo;
                    paramModelResult.BranchNo = MobileCofingContext.Current.BranchNo;
                    paramModelResult.DeviceType = deviceType;

                    var responseResult = APIUtil.PostRequest(serviceUrl, JsonConvert.SerializeObject(paramModelResult));

                    result.Data = paramModelResult;

                    #endregion 调用接口上传，上传完毕进行确认
                }

                #endregion 数据版本不相同
            }

            #endregion 检测数据版本是否相同
            catch (Exception ex)
            {
                ClientLogger.Info("NotifyShopUploadData error:" + ex.Message);
                result.State = false;
                result.Msg = ex.Message;
            }
            finally
            {
                //上传完毕
                if (startedUpload)
                {
                    GlobalSettings.IsUploadingDataFromShop = false;
                    GlobalSettings.UploadingDataProcess = "";
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a type name into the display label used in upload progress text; any type not
        /// listed is shown by its own name.
        /// </summary>
        private string getdownloadinginfo(string datatype)
        {
            var des = "";
            switch (datatype)
            {
                case "Tables":
                    des = "桌台";
                    break;

                case "TableWay":
                    des = "桌台方位";
                    break;

                case "Dishinfos":
                    des = "菜品";
                    break;

                case "Suits":
                    des = "套餐";
                    break;

                case "PayConfig":
                    des = "配置";
                    break;

                case "TeaFee":
                    des = "餐位费";
                    break;

                case "publicBehaviors":
                    des = "公共做法";
                    break;

                case "TableArea":
                    des = "桌台区域";
                    break;

                case "TableType":
                    des = "桌台类型";
                    break;

                case "ShiBie":
                    des = "市别";
                    break;

                case "MaterialSeries":
                    des = "物料";
                    break;

                case "PaihaoTypes":
                    des = "排号类型";
                    break;

                case "Permission":
                    des = "权限";
                    break;

                case "WarehouseInfo":
                    des = "仓库";
                    break;

                case "PrintProject":
                    des = "打印方案";
                    break;

                case "Marketers":
                    des = "营销员";
                    break;

                case "DishTypes":
                    des = "菜品类别";
                    break;

                case "EatWays":
                    des = "一品多吃";
                    break;

                default:
                    des = datatype;
                    break;
            }

            return des;
        }

        #region OrderSocketConnect

        /// <summary>
        /// Fetches announcements from the remote server for a device type, product and version.
        /// Data is null when the response is empty or the remote side reports failure, and State
        /// stays true in both cases. Only an exception sets State to false.
        /// </summary>
        public APIResult GetAnnouncementInfoByCondition(string deviceType,string productId, string productVersion)
        {
            APIResult result = new APIResult() { State = true };

            try
            {

                string serviceDeploymentType = "", serviceUrl = "";
                if (ClientContext.IsTest)
                {
                    serviceDeploymentType = ClientContext.Config.TestServer.WWW;
                }
                else
                {
                    serviceDeploymentType = ClientContext.Config.PublishServer.WWW;
                }
                // Query values are appended to the URL as they are, after the trimmed base
                // address.
                serviceUrl = serviceDeploymentType.TrimEnd(new char[] { '/' }) + "/api/ServerInfo/GetAnnouncementInfoByCondition?deviceType=" + deviceType + "&productId=" + productId + "&productVersion=" + productVersion;
                ClientLogger.Info(string.Format("获取菜品板式---请求地址:{0}", serviceUrl));
                var response = APIUtil.GetRequest(serviceUrl);
                List<AnnouncementInfoModel> tempData = null;
                if (!string.IsNullOrEmpty(response))
                {
                    ClientLogger.Info("GetAnnouncementInfoByCondition return:" + response);
                    var tmpResult = JsonConvert.DeserializeObject<APIResult>(response);
                    // Announcements are converted only when the remote result succeeded and
                    // carries data; otherwise Data is left null.
                    if (tmpResult.State && tmpResult.Data != null)
                    {
                        tempData = JsonConvert.DeserializeObject<List<AnnouncementInfoModel>>(JsonConvert.SerializeObject(tmpResult.Data));
                    }
                }
                result.Data = tempData;
            }
            catch (Exception ex)
            {
                ClientLogger.Info("GetAnnouncementInfoByCondition", ex);
                result.State = false;
                result.Msg = ex.Message;
            }
            return result;
        }

        #endregion

        /// <summary>
        /// This is the timestamp-based counterpart of DownloadData. It parses the same "type|page"
        /// form and passes time_stamp through to the download service. It supports only table
        /// types, tables, dish types and dishes. PageSize is never set here, and dishes are merged
        /// the same way as in DownloadData.
        /// </summary>
        [HttpGet]
        public APIResult IncrementDownloadData(string uuid, string dataType, string time_stamp)
        {
            ClientLogger.Info($"IncrementDownloadData #01 [uuid:{uuid}]  [dataType:{dataType}]  [time_stamp:{time_stamp}]");

            APIResult result = new APIResult();
            result.State = true;

            try
            {
                var currentPageIndex = 1;

                if (dataType.IndexOf("|") >= 0)
                {
                    var dataTypeArr = dataType.Split('|');

                    if (dataTypeArr.Length > 1)
                    {
                        dataType = dataTypeArr[0];

                        // As in DownloadData, a failed parse sets the index to 0, so the reset
                        // keeps page 1 as the fallback.
                        if (!int.TryParse(dataTypeArr[1], out currentPageIndex))
                        {
                            currentPageIndex = 1;
                        }
                    }
                }

                Request<DefaultRequest> param = new Request<DefaultRequest>
                {
                    DeviceId = uuid,
                };

                param.PageIndex = currentPageIndex;
                // The caller's timestamp is passed through unchanged; the download service decides
                // which rows count as changed since then.
                param.TimeStamp = time_stamp;


                ClientLogger.Info("IncrementDownloadData #02 dataType:" + dataType);

                #region 调用接口

                var methodname = "";
                switch (dataType)
                {

                    case "TableType":
                        methodname = "GetTableTypeIncrement";
                        result = _downloadService.GetTableTypeIncrement(param);
                        break;

                    case "Tables":
                        methodname = "GetTablesIncrement";
                        result = _downloadService.GetTablesIncrement(param);
                        break;

                    case "DishTypes":
                        methodname = "GetDishTypeIncrement";
                        result = _downloadService.GetDishTypeIncrement(param);
                        break;

                    case "Dishinfos":
                        // The full request is logged before the dish call so that the page and
                        // timestamp sent can be checked.
                        ClientLogger.Info($"IncrementDownloadData #03 param:{ JsonConvert.SerializeObject(param)}");
                        methodname = "GetDishesIncrement";
                        result = _downloadService.GetDishesIncrement(param);

                        if (result == null || result.Data == null)
                        {
                            break;
                        }

                        // The merge below matches the one in DownloadData, except that spec
                        // entries built here do not copy bind_table_typenos.
                        var dataList = JsonConvert.DeserializeObject<List<PageDishModel>>(JsonConvert.SerializeObject(result.Data));

                        var dataMaxGrade = dataList.Where(p => p.category == "1").ToList();
                        var dataMinGrade = dataList.Where(p => p.category == "0").ToList();
                        var dataNormalGrade = dataList.Where(p => string.IsNullOrWhiteSpace(p.category)).ToList();


                        var removeDuplicateList = new List<PageDishModel>();
                        foreach (var dishItem in dataNormalGrade)
                        {
                            #region 取联合ID

                            dishItem.piny = string.IsNullOrWhiteSpace(dishItem.piny) ? "" : dishItem.piny.ToLower();
                            if (string.IsNullOrWhiteSpace(dishItem.Code))
                            {
                                dishItem.Code = dishItem.ID;
                            }

                            #endregion 取联合ID

                            PageDishModel dish = removeDuplicateList.FirstOrDefault(d => d.ID == dishItem.ID && d.TypeNo == dishItem.TypeNo);
                            if (dish == null)
                            {
                                removeDuplicateList.Add(dishItem);
                                #region MyRegion

                                if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                                {
                                    SpecModel spec = new SpecModel();
                                    spec.Name = dishItem.DishSpec;
                                    spec.Price = dishItem.Price;
                                    spec.SaleOut = dishItem.SaleOut;
                                    spec.WarnCount = dishItem.WarnCount;
                                    spec.DiscountInfo = dishItem.DiscountInfo;
                                    spec.Promotions = dishItem.Promotions;
                                    if (dishItem.Spec == null)
                                    {
                                        dishItem.Spec = new List<SpecModel>();
                                    }
                                    dishItem.Spec.Add(spec);
                                }

                                #endregion MyRegion
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(dishItem.DishSpec))
                                {
                                    SpecModel spec = new SpecModel();
                                    spec.Name = dishItem.DishSpec;
                                    spec.Price = dishItem.Price;
                                    spec.OldPrice = dishItem.OldPrice;
                                    spec.SaleOut = dishItem.SaleOut;
                                    spec.DiscountInfo = dishItem.DiscountInfo;
                                    spec.Promotions = dishItem.Promotions;
                                    if (dish.Spec == null)
                                    {
                                        dish.Spec = new List<SpecModel>();
                                    }
                                    dish.Spec.Add(spec);
                                }
                            }
                        }

                        // Group rows again come after the merged dishes, and DataCount counts
                        // dishes plus groups.
                        if (dataMaxGrade != null && dataMaxGrade.Count() > 0)
                        {
                            removeDuplicateList.AddRange(dataMaxGrade);
                        }

                        if (dataMinGrade != null && dataMinGrade.Count() > 0)
                        {
                            removeDuplicateList.AddRange(dataMinGrade);
                        }

                        result.Data = removeDuplicateList;
                        result.DataCount = removeDuplicateList.Count();
                        break;

                    default:
                        result.State = false;
                        result.Msg = string.Format("门店未对接【{0}】下载接口！\r\n建议：重启【门店/APP】尝试升级或联系售后处理！", dataType);
                        break;
                }

                #endregion 调用接口

                if (!result.State && string.IsNullOrWhiteSpace(result.Msg))
                {
                    // The fallback message for a failure without text points the user to a manual
                    // download.
                    result.Msg = string.Format("[IDownloadBaseData：{0}]接口报错，可尝试手动下载数据！", methodname);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the JSON round-trip or the merge, becomes a
                // failure that carries the exception message and the same manual-download hint.
                result.State = false;
                result.Msg = string.Format("数据增量下载失败！原因：{0} \r\n可尝试手动下载数据！", ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Passes the device and operator IDs to the system-operation service and returns its
        /// result unchanged.
        /// </summary>
        [HttpGet]
        public APIResult QueryOrderNoticeServerAddress(string uuid, string operId)
        {
            //获取socket地址
            return _systemOperServices.QueryOrderNoticeServerAddress(uuid, operId);
        }
    }
}
