using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 会员挂账
    /// </summary>
    public interface IMemberHungService
    {
        /// <summary>
        /// 挂账类型查询
        /// </summary>
        /// <param name="request">查询类型</param>
        /// <returns>json文本</returns>
        string Query<T>(T request) where T : Request<MemberHungQuery>;
    }
}
