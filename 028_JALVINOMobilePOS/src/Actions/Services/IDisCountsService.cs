using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 优惠相关接口
    /// </summary>
    public interface IDisCountsService
    {
        /// <summary>
        /// 获取优惠列表
        /// </summary>
        string GetPlanDiscountList<T>(T request) where T : Request<DefaultRequest>;


        /// <summary>
        /// 整单优惠
        /// </summary>
        string Whole<T>(T request) where T : Request<DisCountsWhole>;

        /// <summary>
        /// 项目优惠
        /// </summary>
        string Project<T>(T request) where T : Request<DisCountsProject>;

        /// <summary>
        /// 会员优惠
        /// </summary>
        string Member<T>(T request) where T : Request<DisCountsMember>;
        /// <summary>
        /// 检测优惠
        /// </summary>
        string CheckLimit<T>(T request) where T : Request<DisCountsCheckLimit>;
    }
}
