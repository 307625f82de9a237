using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 报表相关接口
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// 报表查询接口
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <returns>json格式数据</returns>
        string Query<T>(T request)
          where T : Request<ReportQuery>;
    }
}
