/*
 * Routes discount requests to two back ends. The plan-discount list goes to a DisCountsBLL, while
 * whole-order, item, member and limited-use discounts go to an IDisCountsService. Each method
 * passes the typed request on unchanged and returns the back end's string as is. Nothing here
 * catches exceptions, so failures reach the caller.
 */
using JALVINO.MobilePOS.Actions.Services;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// 优惠类
    /// </summary>
    public class DisCounts : ActionBase
    {
        /// <summary>
        /// Typed as the interface but set in the constructor to the XSK DisCountsService, so
        /// changing the discount back end means changing that constructor.
        /// </summary>
        private IDisCountsService _disCountsService;
        private JALVINO.MobilePOS.BLL.DisCountsBLL _disCountsBLL;
        /// <summary>
        /// 初始化
        /// </summary>
        public DisCounts()
            : base()
        {
            this._disCountsBLL = new JALVINO.MobilePOS.BLL.DisCountsBLL();
            this._disCountsService = new Services.XSK.DisCountsService();
        }

        /// <summary>
        /// Unlike the other methods, this one takes a DefaultRequest payload and is served by the
        /// BLL rather than the service.
        /// </summary>
        public string getPlanDiscountList<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return this._disCountsBLL.GetPlanDiscountList(request);
        }

        /// <summary>
        /// 整单优惠
        /// </summary>
        public string Whole<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.DisCountsWhole>
        {
            return this._disCountsService.Whole(request);
        }
        /// <summary>
        /// 项目优惠
        /// </summary>
        public string Project<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.DisCountsProject>
        {
            return this._disCountsService.Project(request);
        }
        /// <summary>
        /// 会员优惠
        /// </summary>
        public string Member<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.DisCountsMember>
        {
            return this._disCountsService.Member(request);
        }
        /// <summary>
        /// 限次优惠
        /// </summary>
        public string CheckLimit<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.DisCountsCheckLimit>
        {
            return this._disCountsService.CheckLimit(request);
        }

    }
}
