/*
 * Sends scan-code orders to a branch, reads branch config, lists a table's bill lines and finishes
 * a table's order; results are strings, a ConfigModel or a list rather than APIResult.
 */
using JALVINO.BCP;
using JalviNo.ProxyMiddleWare.Model;
using System.Collections.Generic;

namespace JalviNo.ProxyMiddleWare.Interfaces
{
    public interface IProxyOrderService:ISocketServiceBase
    {
        /// <summary>
        /// 发送扫码点单到分店
        /// </summary>
        string SendOrderToBranch(ScanCodeOrderMasterModel order);
        /// <summary>
        /// 获取分店配置
        /// </summary>
        ConfigModel GetBranchConfig();

        /// <summary>
        /// 获取分店订单信息
        /// </summary>
        List<BarCodeOrderPayModel> GetTableOrder(string tableNo);

        string FinishOrderOnBranch(string tableNo, decimal amount, string tradeno);
    }
}
