using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 个人中心相关接口
    /// </summary>
    public interface IPersonalCenterService
    {
        /// <summary>
        /// 当前班次营业数据
        /// </summary>
        /// <param name="request">请求参数</param>
        /// <returns>json字符串</returns>
        string MyBill<T>(T request) where T : Request<PersonalCenterMyBill>;

    }
}
