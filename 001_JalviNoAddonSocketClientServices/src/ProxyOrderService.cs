/*
 * Forwards order operations to a branch service over HTTP. Every method posts to a route under
 * /MircroOrderService and returns the reply as the requested type. Exceptions are caught, logged
 * and turned into a fallback value rather than rethrown, so callers must check what comes back.
 */
using JalviNo.Kernel;
using JalviNo.ProxyMiddleWare.Interfaces;
using JalviNo.ProxyMiddleWare.Model;
using JALVINO.BCP;
using System;
using System.Collections.Generic;

namespace JalviNo.AddonSocketClient.Services
{
    public class ProxyOrderService : IProxyOrderService, ISocketServiceBase
    {
        private readonly HttpUtility http = null;
        public ProxyOrderService()
        {
            // The client is built once per instance from the port read at construction, so a later
            // change to Foundation.Conf.Port does not reach an existing service.
            http = new HttpUtility(Foundation.Conf.Port);
        }
        public string FinishOrderOnBranch(string tableNo, decimal amount, string tradeno)
        {
            try
            {
                // The three arguments travel together as one anonymous object whose property names
                // match the parameters.
                return http.Post<string>("/MircroOrderService/FinishOrderOnBranch", new { tableNo = tableNo, amount = amount, tradeno = tradeno });
            }
            catch (Exception e)
            {
                Logger.Error(e, "小程序结账通知");
                // Failure returns the string "false" rather than null, unlike the other methods
                // here.
                return "false";
            }
        }

        public ConfigModel GetBranchConfig()
        {
            try
            {
                // Posts with no body.
                return http.Post<ConfigModel>("/MircroOrderService/GetBranchConfig", null);
            }
            catch (Exception e)
            {
                Logger.Error(e, "小程序获得门店配置");
                return null;
            }
        }

        public List<BarCodeOrderPayModel> GetTableOrder(string tableNo)
        {
            try
            {
                // The bare table number is the whole body, not wrapped in an object as in
                // FinishOrderOnBranch.
                return http.Post<List<BarCodeOrderPayModel>>("/MircroOrderService/GetTableOrderConsumerInfo", tableNo);
            }
            catch (Exception e)
            {
                Logger.Error(e, "小程序获得门店餐桌消费信息");
                return null;
            }
        }

        public string SendOrderToBranch(ScanCodeOrderMasterModel order)
        {
            try
            {
                // Note that the route is GetOrderToBranch; a null result means the post failed.
                return http.Post<string>("/MircroOrderService/GetOrderToBranch", order);
            }
            catch (Exception e)
            {
                Logger.Error(e, "小程序发送新订单消息");
                return null;
            }
        }
    }
}
