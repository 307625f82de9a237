using JALVINO.BCP;
using JalviNo.ProxyMiddleWare.Model;
using System.Collections.Generic;

namespace JalviNo.ProxyMiddleWare.Interfaces
{
    /// <summary>
    /// Branch queries; apart from GetEvmetorPayId, which returns a plain list, results come back as
    /// APIResult.
    /// </summary>
    public interface IProxyShopService : ISocketServiceBase
    {
        /// <summary>
        /// 获取分店日志
        /// </summary>
        APIResult GetBranchLog(string keyWord, int startIndex, int endIndex);
        /// <summary>
        /// 获取分店信息
        /// </summary>
        APIResult GetBranchInfo(string branchId);
        /// <summary>
        /// 获取银盛支付ID
        /// </summary>
        List<string> GetEvmetorPayId();
        /// <summary>
        /// 获取连锁总部的电话
        /// </summary>
        APIResult GetCompanyTel();
    }
}
