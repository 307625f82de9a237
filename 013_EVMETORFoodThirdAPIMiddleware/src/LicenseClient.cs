using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// Describes one client session against a lock: which branch and operator, whether the web and
    /// POS sides are online and since when, and the client kind in ClientType (A, B or C as listed
    /// below). PosId and PosNo share the same doc text but are separate fields.
    /// </summary>
    public class LicenseClient
    {
        /// <summary>
        /// 新加密锁编号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 分店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 分店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        /// 网站用户是否在线
        /// </summary>
        public bool WebOnline { get; set; }

        /// <summary>
        /// POS用户是否在线
        /// </summary>
        public bool PosOnline { get; set; }

        /// <summary>
        /// 网站登录时间
        /// </summary>
        public DateTime WebOnlineTime { get; set; }

        /// <summary>
        /// POS用户登录时间
        /// </summary>
        public DateTime PosOnlineTime { get; set; }
        
        /// <summary>
        /// 网站编号
        /// </summary>
        public string WebId { get; set; }

        /// <summary>
        /// POS终端编号
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// POS终端编号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 用户类型
        /// A-web后台
        /// B-收银端
        /// C-移动端
        /// </summary>
        public string ClientType { get; set; }

        /// <summary>
        /// 主机名
        /// </summary>
        public string HostName { get; set; }
    }
}
