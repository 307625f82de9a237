/*
 * Exposes one socket call that returns the store's dish list, which UploadDialog binds to its
 * grid.
 */
using JalviNo.Dinner.SocketMiddleware.Model;
using JALVINO.BCP;
using System.Collections.Generic;

namespace JalviNo.Dinner.SocketMiddleware.Interface
{
    /// <summary>
    /// 门店菜品数据（上传用）
    /// </summary>
    public interface IUploadDataService : ISocketServiceBase
    {
        List<ItemInfo> GetItemInfo_ALl();
    }
}
