/*
 * Base class for services. It copies the database connection and shop identity values from
 * ClientContext.instance at construction, so derived services read them from their own members.
 */
using System.Data.SqlClient;

using JalviNo.Dinner.KB.ClientMiddleWare;

namespace JalviNo.Dinner.KB.ClientService.Services
{
    /// <summary>
    /// 服务类，基类
    ///     统一有的属性、方法实现
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// 数据库连接
        /// </summary>
        public SqlConnection Conn;
        /// <summary>
        /// 门店号
        /// </summary>
        public string ShopId { get; set; }
        /// <summary>
        /// 分店号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 数据库名
        /// </summary>
        public string InitialCatalog { get; set; }

        /// <summary>
        /// The SqlConnection is created but not opened; derived code opens and disposes it. Later
        /// changes in ClientContext do not reach an existing instance.
        /// </summary>
        public BaseService()
        {
            Conn = new SqlConnection(ClientContext.instance.ConnectionString);

            ShopId = ClientContext.instance.ShopId;
            BranchNo = ClientContext.instance.RealBranchNo;
            InitialCatalog = ClientContext.instance.InitialCatalog;
        }
    }
}
