/*
 * Keeps the middleware's process-wide settings in one shared object reached through Current. The
 * settings cover shop and branch identity, credentials, the database choice and connection string,
 * a local port, service URLs, a socket server endpoint and an auth token. Every property is a
 * plain auto-property with no validation, so each holds null, zero or false until some caller
 * assigns it. ClientDBType lists the storage kinds that DBType can name.
 */
using Polly;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System.Collections.Concurrent;

namespace JalviNo.Dinner.KB.ClientMiddleWare
{
    /// <summary>
    /// Members are numbered from 1, so the default value 0 matches no member.
    /// </summary>
    public enum ClientDBType
    {
        SQLServer = 1,

        SQLLite = 2,

        JsonFile = 3
    }

    public partial class ClientContext
    {

        /// <summary>
        /// The constructor is private, so code outside the class cannot create further instances.
        /// </summary>
        private ClientContext() { }

        /// <summary>
        /// Created once when the type is initialized; Current returns this same object on every
        /// read.
        /// </summary>
        public static ClientContext instance = new ClientContext();

        public static ClientContext Current
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 2.0 :中间件版本 1.0:PC版本
        /// </summary>
        public string HelperMode { set; get; }

        public string ShopId { set; get; }

        public string KBUserName { set; get; }

        public string KBPass { set; get; }

        public string BranchName { set; get; }

        public string BranchNo { set; get; }

        public string KBShopId { set; get; }

        public string RealBranchNo { set; get; }
       
        public string InitialCatalog { set; get; }

        public string ConnectionString { set; get; }

        /// <summary>
        /// Until it is assigned, this reads as (ClientDBType)0, which is none of the named kinds.
        /// </summary>
        public ClientDBType DBType { set; get; }

        public string Password { set; get; }

        public int LocalPort { set; get; }

        public string ProductCode { set; get; }

        /// <summary>
        /// 是否独立的P盘 
        /// </summary>
        public string UserPaltformProductCode { set; get; }

        public string APIUrl { set; get; }

        public string WebUrl { set; get; }

        public bool SingleHelper { set; get; }

        public string KZNo { set; get; }

        public string KZSocketServerIP { set; get; }

        public int KZSocketServerPort { set; get; }

        public string KZAPIUrl { set; get; }

        public AppAuthToken AuthToken { set; get; }

        public string AuthUrl { set; get; }
    }
}
