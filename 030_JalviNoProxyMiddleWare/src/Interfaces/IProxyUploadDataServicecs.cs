/*
 * Declares one call, GetItemInfo, keyed by shop id and returning an APIResult.
 */
using JalviNo.ProxyMiddleWare.Model;

namespace JalviNo.ProxyMiddleWare.Interfaces
{
    /// <summary>
    /// 同步数据到服务器或者上传数据服务
    /// </summary>
    public interface IProxyUploadDataServicecs
    {
        APIResult GetItemInfo(string shopId);
    }
}
