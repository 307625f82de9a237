namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using JALVINO.MobilePOS.Model.ServiceModel;
    using EVMETOR.Core;

    /// <summary>
    /// Download endpoints for parameters, menus, tables, operators and promotions. Each returns the
    /// DAL's string unchanged.
    /// </summary>
    public class DownloadBLL
    {
        private static DownloadDAL _dal;

        /// <summary>
        /// Every instance shares one static DownloadDAL, built by the first constructor call.
        /// </summary>
        public DownloadBLL()
        {
            if (_dal == null)
            {
                _dal = new DownloadDAL();
            }
        }

        #region 参数信息接口

        /// <summary>
        /// 下载付款方式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadPayModes<T>(T request) where T : Request<DefaultRequest>
        {
            // Every method in this class forwards the request as is. Any filtering or formatting
            // of the download happens in the DAL.
            return _dal.DownloadPayModes<T>(request);
        }


        /// <summary>
        /// 下载会员卡支付方式信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadMoblePayments<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadMoblePayments<T>(request);
        }

        /// <summary>
        /// 下载翼创U云票券
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadCybrUGenTicket<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadCybrUGenTicket<T>(request);
        }

        /// <summary>
        /// 清除所有账单的零方式付款数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string WipeZeroAmount<T>(T request) where T : Request<DefaultRequest>
        {
            // Runs through the same download-style request as the others, although it clears data
            // rather than reading it.
            return _dal.WipeZeroAmount<T>(request);
        }

        /// <summary>
        /// 下载系统参数信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadSystemParameter<T>(T request) where T : Request<DefaultRequest>
        {
            // System parameters are returned as the DAL's string, which callers parse.
            return _dal.DownloadSystemParameter<T>(request);
        }

        /// <summary>
        /// 下载会员系统配置信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadMemberParameter<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadMemberParameter<T>(request);
        }

        /// <summary>
        /// 下载操作员权限
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadOperPur<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadOperPur<T>(request);
        }

        /// <summary>
        /// 下载菜品备注分类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemoType<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadDishMemoType<T>(request);
        }

        /// <summary>
        /// 下载菜品备注
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemo<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadDishMemo<T>(request);
        }

        /// <summary>
        /// 下载POS私有菜品备注
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemoPrivate<T>(T request) where T : Request<DefaultRequest>
        {
            // POS-private memos have their own DAL call, separate from DownloadDishMemo.
            return _dal.DownloadDishMemoPrivate<T>(request);
        }

        /// <summary>
        /// 下载菜品配料分类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterialType<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadDishMaterialType<T>(request);
        }

        /// <summary>
        /// 下载菜品配料
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterial<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DownloadDishMaterial<T>(request);
        }

        /// <summary>
        /// 下载POS私有菜品配料
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterialPrivate<T>(T request) where T : Request<DefaultRequest>
        {
            // POS-private materials are downloaded separately from the shared materials list.
            return _dal.DownloadDishMaterialPrivate<T>(request);
        }

        #endregion

        #region 点菜界面基础数据

        #region 上线菜品

        /// <summary>
        /// 下载菜品
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Dish<T>(T request) where T : Request<DownloadDish>
        {
            // Takes a DownloadDish request instead of DefaultRequest, so callers must supply its
            // extra fields.
            return _dal.Dish<T>(request);
        }

        /// <summary>
        /// 下载菜品大类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishCls<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishCls<T>(request);
        }

        /// <summary>
        /// 下载菜品小类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishSubCls<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishSubCls<T>(request);
        }

        /// <summary>
        /// 下载菜品的多规格关系
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMultSpec<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishMultSpec<T>(request);
        }

        /// <summary>
        /// 下载菜品做法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishUnit<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishUnit<T>(request);
        }

        /// <summary>
        /// 下载套菜信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SuitItem<T>(T request) where T : Request<DownloadSuitItem>
        {
            // Takes a DownloadSuitItem request, which is a different type from SuitDetail's
            // DownloadSuitDetail.
            return _dal.SuitItem<T>(request);
        }

        /// <summary>
        /// 下载菜品套菜明细
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SuitDetail<T>(T request) where T : Request<DownloadSuitDetail>
        {
            // Suit details take their own request type, DownloadSuitDetail.
            return _dal.SuitDetail<T>(request);
        }

        /// <summary>
        /// 下载POS菜单
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMenu<T>(T request) where T : Request<DefaultRequest>
        {
            // The menu header and the menu detail are fetched by two separate calls.
            return _dal.DishMenu<T>(request);
        }

        /// <summary>
        /// 下载菜单明细
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMenuDetail<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishMenuDetail<T>(request);
        }

        #endregion

        #region 用餐预约
        /// <summary>
        /// 下载菜品进出信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishEatInfo<T>(T request) where T : Request<DefaultRequest>
        {
            // Forwards the dish in-and-out request to the DAL.
            return _dal.DishEatInfo<T>(request);
        }
        #endregion

        #region 餐台管理
        /// <summary>
        /// 下载餐台类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableType<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.TableType<T>(request);
        }

        /// <summary>
        /// 下载餐台区域信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableArea<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.TableArea<T>(request);
        }

        /// <summary>
        /// 下载餐台信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableInfo<T>(T request) where T : Request<DefaultRequest>
        {
            // Table types, areas and table info are separate downloads. Callers join them by their
            // own keys.
            return _dal.TableInfo<T>(request);
        }
        #endregion

        #region 操作员管理
        /// <summary>
        /// 下载操作员数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OperatorInfo<T>(T request) where T : Request<DefaultRequest>
        {
            // Operator data only. Operator permissions come from DownloadOperPur.
            return _dal.OperatorInfo<T>(request);
        }
        #endregion

        #region 退菜原因

        /// <summary>
        /// 下载退菜原因
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReturnDishReason<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.ReturnDishReason<T>(request);
        }

        #endregion

        #region 菜品介绍

        /// <summary>
        /// 下载菜品介绍
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishIntro<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.DishIntro<T>(request);
        }

        #endregion

        #region 时令菜价

        /// <summary>
        /// 下载菜品时段价
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishSpecPrice<T>(T request) where T : Request<DefaultRequest>
        {
            // Time-slot prices are downloaded apart from the base dish prices.
            return _dal.DishSpecPrice<T>(request);
        }

        #endregion

        #region 买赠
        /// <summary>
        /// 下载买赠规则
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishBuyPresent<T>(T request) where T : Request<DefaultRequest>
        {
            // Buy-and-present rules are returned as the DAL's string.
            return _dal.DishBuyPresent<T>(request);
        }
        #endregion

        #endregion
    }
}
