/*
 * Holds process-wide client state and identifies this client to a server. Product code, version
 * and lock number come from the handler attached to GetClientIDProxy. GetClientID derives and
 * caches one client ID under a lock, then SaveClientInfo posts the client info on a background
 * task. The server's reply sets TryLast and ServerCode. The other properties are static slots
 * shared across the service, such as the dish image folder that the image service reads.
 */
using Newtonsoft.Json;
using JalviNo.Dinner.MobileShop.ClientService;
using JalviNo.Dinner.MobileShop.ClientService.Logger;
using JalviNo.Dinner.MobileShop.ClientService.Util;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad;
using JalviNo.SocketClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JalviNo.Dinner.MobileShop.ClientService.Util
{
    public static class GlobalSettings
    {
        #region public   

        /// <summary>
        /// 获取客户端Client ID
        /// </summary>
        public static event GetClientIDHandler GetClientIDProxy;


        /// <summary>
        /// 获取产品代码
        /// </summary>
        /// <returns></returns>
        public static string GetProductCode()
        {
            try
            {
                ClientInfo clientInfo = null;
                // The handler is invoked again on every call, nothing is cached here, and any
                // exception it throws yields an empty string.
                if (null != GetClientIDProxy)
                {
                    clientInfo = GetClientIDProxy();
                }
                string strClientName = "";
                if (null != clientInfo)
                {
                    strClientName = clientInfo.ProductCode;
                }
                return strClientName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取产品版本
        /// </summary>
        /// <returns></returns>
        public static string GetProductVersion()
        {
            try
            {
                string strClientName = "";
                if (null != GetClientIDProxy)
                {
                    ClientInfo clientInfo = GetClientIDProxy();
                    if (null != clientInfo)
                    {
                        strClientName = clientInfo.ProductVersion;
                    }
                }
                return strClientName;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// 获取客户端编码
        /// </summary>
        /// <returns></returns>
        public static string GetClientID()
        {
            // The lock makes concurrent first calls agree on one ID. Once ClientID is set, later
            // calls skip the whole block.
            lock (LOCK_ITEM)
            {
                if (string.IsNullOrEmpty(ClientID))
                {
                    //尚未生成客户端号，生成设备码
                    //调用方法，获取本机目前的客户端编码
                    string localGuid = LocalDataUtil.GetClientKey();

                    //通过事件，获取硬件的客户端编码
                    ClientInfo clientInfo = null;
                    if (null != GetClientIDProxy)
                    {
                        clientInfo = GetClientIDProxy();
                    }
                    if (null == clientInfo)
                    {
                        clientInfo = new ClientInfo();
                    }
                    // The handler's Guid is replaced with the locally stored key, so the saved
                    // info always carries that key.
                    clientInfo.Guid = localGuid;

                    // The lock number becomes the ID only when it is present and does not begin
                    // with eight zeros. For example, 00000000ABCD falls back to the local GUID.
                    if (!string.IsNullOrEmpty(clientInfo.LockNo) && !clientInfo.LockNo.StartsWith("00000000"))
                    {
                        ClientID = clientInfo.LockNo;
                        ClientLogger.Info("SaveClientInfo #001 LockNo:" + clientInfo.LockNo);
                        // After these fields are copied, SaveClientInfo returns at once. Its post
                        // runs on a separate task that is not awaited.
                        LocalFileStatisticsMgr.ServerRoot = getServerRoot();
                        LocalFileStatisticsMgr.ClientID = ClientID;
                        LocalFileStatisticsMgr.ClientVersion = clientInfo.ProductVersion;

                        //注意异步处理
                        SaveClientInfo(clientInfo);
                        return ClientID;

                    }
                    else
                    {
                        ClientID = localGuid;
                        ClientLogger.Info("SaveClientInfo #002 LockNo:" + ClientID);
                        LocalFileStatisticsMgr.ServerRoot = getServerRoot();
                        LocalFileStatisticsMgr.ClientID = ClientID;
                        LocalFileStatisticsMgr.ClientVersion = clientInfo.ProductVersion;

                        //注意异步处理
                        SaveClientInfo(clientInfo);
                    }
                }
            }
            return ClientID;
        }


        private static string getServerRoot()
        {
            string serverRoot = "";
            try
            {
                // Chooses the test or publish server's web root by the context flag. If reading
                // the configuration throws, a fixed fallback root is used.
                if (ClientContext.IsTest)
                {
                    serverRoot = ClientContext.Config.TestServer.WWW;
                }
                else
                {
                    serverRoot = ClientContext.Config.PublishServer.WWW;
                }
            }
            catch
            {
                serverRoot = "http://203.0.113.10";
            }
            return serverRoot;


        }
        /// <summary>
        /// 保存客户端信息
        /// </summary>
        /// <param name="clientInfo"></param>
        public static void SaveClientInfo(ClientInfo clientInfo)
        {
            // Serialized on the calling thread, so the posted JSON is a snapshot taken before the
            // task starts.
            string strClientInfo = JsonConvert.SerializeObject(clientInfo);
            ClientLogger.Info("SaveClientInfo #003 ClientInfo Json:" + strClientInfo);

            // For these four product codes, TryLast is set locally to one year ahead and the
            // server's value is not applied.
            if (clientInfo.ProductCode == "issmsj3" || clientInfo.ProductCode == "issmsjy" || clientInfo.ProductCode == "msjbake" || clientInfo.ProductCode == "msjclique")
            {
                TryLast = DateTime.Now.AddYears(1);
            }
            Task.Factory.StartNew(
            () =>
            {
                try
                {
                    string serverRoot = getServerRoot();
                    // Trailing slashes are trimmed, so the root joins the API path with exactly
                    // one slash.
                    string url = serverRoot.TrimEnd(new char[] { '/' }) + "/api/ServerInfo/SaveClientInfo";
                    string retString = APIUtil.PostRequest(url, strClientInfo);
                    if (!string.IsNullOrEmpty(retString))
                    {
                        ClientLogger.Info("SaveClientInfo return:" + retString);
                        APIResult apiResult = JsonConvert.DeserializeObject<APIResult>(retString);

                        // The server's Data is parsed as a tick count with long.Parse. The first
                        // code in this list is excluded here but not above, so for it TryLast
                        // keeps its previous value.
                        if ((clientInfo.ProductCode != "isscyms3" && clientInfo.ProductCode != "issmsj3" && clientInfo.ProductCode != "issmsjy" && clientInfo.ProductCode != "msjbake" && clientInfo.ProductCode != "msjclique"))
                        {
                            TryLast = new DateTime(long.Parse(apiResult.Data.ToString()));
                        }
                        ServerCode = apiResult.Code;
                    }
                }
                catch (Exception ex2)
                {
                    // A failure in the post or the parsing is only logged, and TryLast and
                    // ServerCode keep their earlier values.
                    ClientLogger.Info("SaveClientInfo error", ex2);
                }
            });
        }

        #region 平板相关项

        /// <summary>
        /// 平板菜品图片文件夹
        /// </summary>
        public static string PadDishImageDirectory { get; set; }

        /// <summary>
        /// Empty until GetClientID first fills it. Because it is private, it changes nowhere else
        /// in this class.
        /// </summary>
        private static string ClientID { get; set; }

        /// <summary>
        /// Null until SaveClientInfo sets it, either locally or from the server's reply.
        /// </summary>
        public static DateTime? TryLast { get; set; }
        /// <summary>
        /// Set from the result's Code whenever the server returns a non-empty reply.
        /// </summary>
        public static string ServerCode { get; set; }

        /// <summary>
        /// 是否已经绑定完成
        /// </summary>
        public static bool IsRegist { get; set; }

        /// <summary>
        /// 已注册积分
        /// </summary>
        public static int RegistPoint { get; set; }

        public static List<MenuPageModel> PadOrderDishPages { get; set; }
        /// <summary>
        /// 清除平板菜谱
        /// </summary>
        public static void ClearPadOrderDishPages()
        {
            // Readers of PadOrderDishPages then see null until a new list is assigned.
            PadOrderDishPages = null;
        }

        /// <summary>
        /// 是否正在从店铺下载新数据
        /// </summary>
        public static bool IsUploadingDataFromShop { get; set; }

        /// <summary>
        /// 从店铺下载进度
        /// </summary>
        public static string UploadingDataProcess { get; set; }

        #endregion

        #endregion

        #region 私有变量

        /// <summary>
        /// Guards only the first-call ID derivation in GetClientID.
        /// </summary>
        private static object LOCK_ITEM = new object();

        #endregion
    }
}
