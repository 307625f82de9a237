/*
 * Exposes the download calls that fetch base data such as payment modes, system and member
 * parameters, and dish, menu, table and operator data. Each call passes the typed request straight
 * to one DownloadBLL and returns the string it produces. That BLL is made in the constructor and
 * reused for every call on the same Download object. Most methods accept a DefaultRequest payload,
 * while Dish, SuitItem and SuitDetail require their own payload types. No method checks the
 * request or catches exceptions, so null requests and errors both go straight through to or from
 * the BLL.
 */
namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// 下载基础类
    /// </summary>
    public class Download : ActionBase
    {
        /// <summary>
        /// One BLL per Download instance, so any state the BLL keeps between calls is shared by
        /// every method of that instance.
        /// </summary>
        private JALVINO.MobilePOS.BLL.DownloadBLL _downloadBLL;

        /// <summary>
        /// 初始化
        /// </summary>
        public Download() : base() 
        {
            // This is the only constructor, so every method can use the field without a null
            // check.
            this._downloadBLL = new JALVINO.MobilePOS.BLL.DownloadBLL();
        }

        /// <summary>
        /// 下载支付方式
        /// </summary>
        public string DownloadPayModes<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // The request is handed over unchanged, and whatever string the BLL builds comes back
            // as is.
            return this._downloadBLL.DownloadPayModes(request);
        }


        /// <summary>
        /// 移动支付类型
        /// </summary>
        public string DownloadMoblePayments<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadMoblePayments(request);
        }

        /// <summary>
        ///下载团购券类型 
        /// </summary>
        public string DownloadCybrUGenTicket<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Group-buy voucher types come from DownloadCybrUGenTicket with the same
            // DefaultRequest payload as payment modes.
            return _downloadBLL.DownloadCybrUGenTicket(request);
        }

        /// <summary>
        /// 计算抹零金额
        /// </summary>
        public string getChargeAmt<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // The public name differs from the BLL method: getChargeAmt forwards to
            // WipeZeroAmount, so searching the BLL for getChargeAmt finds nothing.
            return _downloadBLL.WipeZeroAmount(request);
        }

        /// <summary>
        /// 检查版本并下载系统参数
        /// </summary>
        public string DownloadSystemParameter<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Any version check happens inside the BLL's DownloadSystemParameter; this method adds
            // no logic of its own.
            return _downloadBLL.DownloadSystemParameter(request);
        }

        /// <summary>
        /// 下载会员系统参数
        /// </summary>
        public string DownloadMemberParameter<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Member parameters are a separate call from system parameters, and neither call
            // triggers the other here.
            return _downloadBLL.DownloadMemberParameter(request);
        }

        /// <summary>
        /// 下载服务员授权功能
        /// </summary>
        public string DownloadOperPur<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadOperPur(request);
        }

        /// <summary>
        /// 菜谱类别下载
        /// </summary>
        public string DownloadDishMemoType<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // The type, memo and private memo downloads each call their same-named BLL method, and
            // no order between them is enforced here.
            return _downloadBLL.DownloadDishMemoType(request);
        }

        /// <summary>
        /// 营销类别下载
        /// </summary>
        public string DownloadDishMemo<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadDishMemo(request);
        }

        /// <summary>
        /// 营销下载
        /// </summary>
        public string DownloadDishMemoPrivate<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadDishMemoPrivate(request);
        }

        /// <summary>
        /// 配料类型下载
        /// </summary>
        public string DownloadDishMaterialType<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Material type, summary and per-dish material downloads are likewise independent
            // single calls on the shared BLL.
            return _downloadBLL.DownloadDishMaterialType(request);
        }

        /// <summary>
        /// 配料类型下载-汇总
        /// </summary>
        public string DownloadDishMaterial<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadDishMaterial(request);
        }

        /// <summary>
        /// 菜品配料类型下载
        /// </summary>
        public string DownloadDishMaterialPrivate<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DownloadDishMaterialPrivate(request);
        }

        /// <summary>
        /// 菜品基础信息
        /// </summary>
        public string Dish<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DownloadDish>
        {
            // The constraint requires a DownloadDish payload, so a request wrapped around a
            // DefaultRequest cannot reach this method; the BLL reads whatever that payload
            // carries.
            return _downloadBLL.Dish(request);
        }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public string DishCls<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Dish class, subclass, multi-spec and unit downloads all share the DefaultRequest
            // payload and differ only in which BLL method they call.
            return _downloadBLL.DishCls(request);
        }

        /// <summary>
        /// 菜品子类
        /// </summary>
        public string DishSubCls<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishSubCls(request);
        }

        /// <summary>
        /// 菜品多规格
        /// </summary>
        public string DishMultSpec<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishMultSpec(request);
        }

        /// <summary>
        /// 菜品单位
        /// </summary>
        public string DishUnit<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishUnit(request);
        }

        /// <summary>
        /// 套菜组
        /// </summary>
        public string SuitItem<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DownloadSuitItem>
        {
            // Takes a DownloadSuitItem payload rather than DefaultRequest, so the caller must
            // build the suit-specific request type.
            return _downloadBLL.SuitItem(request);
        }

        /// <summary>
        /// 套菜明细
        /// </summary>
        public string SuitDetail<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DownloadSuitDetail>
        {
            // Needs a DownloadSuitDetail payload, distinct from the DownloadSuitItem payload that
            // SuitItem takes.
            return _downloadBLL.SuitDetail(request);
        }

        /// <summary>
        /// 沽清菜谱类别
        /// </summary>
        public string DishMenu<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Menu category and menu detail downloads are separate BLL calls, and nothing here
            // requires fetching the categories first.
            return _downloadBLL.DishMenu(request);
        }

        /// <summary>
        /// 沽清菜谱明细
        /// </summary>
        public string DishMenuDetail<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishMenuDetail(request);
        }

        /// <summary>
        /// 菜品口味
        /// </summary>
        public string DishEatInfo<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishEatInfo(request);
        }

        /// <summary>
        /// 桌台类型
        /// </summary>
        public string TableType<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Table type, area and info each make one BLL call; the action does not combine their
            // results.
            return _downloadBLL.TableType(request);
        }

        /// <summary>
        /// 桌台区域
        /// </summary>
        public string TableArea<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.TableArea(request);
        }

        /// <summary>
        /// 桌台信息
        /// </summary>
        public string TableInfo<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.TableInfo(request);
        }

        /// <summary>
        /// 操作员信息
        /// </summary>
        public string OperatorInfo<T>(T request)
            where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Operator data comes through the same shared BLL instance as the dish and table data.
            return _downloadBLL.OperatorInfo(request);
        }

        /// <summary>
        /// 退菜原因
        /// </summary>
        public string ReturnReason<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // The public name ReturnReason maps to the BLL's ReturnDishReason.
            return _downloadBLL.ReturnDishReason(request);
        }

        /// <summary>
        /// 菜式介绍
        /// </summary>
        public string DishIntro<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishIntro(request);
        }

        /// <summary>
        /// 菜品时段价
        /// </summary>
        public string DishSpecPrice<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _downloadBLL.DishSpecPrice(request);
        }

        /// <summary>
        /// 下载会员买赠活动
        /// </summary>
        public string DishBuyPresent<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            // Returns the BLL's string for the member buy-and-present download; like every method
            // here, it passes nothing but the caller's request.
            return _downloadBLL.DishBuyPresent(request);
        }
    }
}
