/*
 * Builds one process-wide context from the app configuration: a SQL Server connection string with
 * a local-host data source and decrypted credentials, and the WS service port. Init must run once
 * before Current is read, or Current throws. UserInfo fetches device license details on first use
 * and reuses them only once both the lock and serial numbers hold real values.
 */
using EVMETOR.Core;
using EVMETOR.Food.ThirdAPI.Middleware.Model;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 接口实体
    /// </summary>
    public class ThirdApiContext
    {
        private LicenseInfoModel _licenseInfo = new LicenseInfoModel();
        /// <summary>
        /// Connection 数据库连接
        /// </summary>
        public string DbConnectionString
        {
            get;
            private set;
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        public ThirdApiContext()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["db_connection"].ConnectionString;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            if (builder.DataSource == ".")
            {
                builder.DataSource = "127.0.0.1";
            }
            if (builder.DataSource.StartsWith(".,"))
            {
                builder.DataSource = builder.DataSource.Replace(".,", "127.0.0.1,");
            }
            // Credentials are stored DES-encrypted; when decryption yields a blank value, the
            // configured value is kept as is.
            string uid = POS_SIEncrypt.DESDecrypt(builder.UserID);
            string pwd = POS_SIEncrypt.DESDecrypt(builder.Password);
            if (!string.IsNullOrWhiteSpace(uid))    builder.UserID = uid;
            if (!string.IsNullOrWhiteSpace(pwd))    builder.Password = pwd;
            DbConnectionString = builder.ConnectionString;

            //WS端口
            WsPort = 10129;
            string wsPortValue = ConfigurationManager.AppSettings["WS_PORT"];
            // Any WS_PORT value that does not parse to a positive number leaves the default 10129
            // in place.
            int port = wsPortValue.TryInt(0);
            if (port > 0)
            {
                WsPort = port;
            }
        }

        /// <summary>
        /// WS服务端口
        /// </summary>
        public int WsPort { get; set; }

        /// <summary>
        /// 设备信息
        /// </summary>
        public LicenseInfoModel UserInfo
        {
            get
            {
                // Blank values or values of eight zeros count as unset, so the license query below
                // is repeated on every read until it succeeds.
                if(!string.IsNullOrWhiteSpace(_licenseInfo.LockNo)
                    && !string.IsNullOrWhiteSpace(_licenseInfo.SeriesNum)
                    && (_licenseInfo.LockNo != "00000000")
                    && (_licenseInfo.SeriesNum != "00000000"))
                {
                    return _licenseInfo;
                }
                string clientIp = string.Empty;
                LockOperResult<LicenseInfoModel> retInfo = new LockOperResult<LicenseInfoModel>();
                LicenseHelperV2 liceseHelper = new LicenseHelperV2();
                // Each query gets fresh random GUIDs; the result is used only when the call
                // returns 0 and reports Success.
                int iret = liceseHelper.GrantInfoSoftV2(Guid.NewGuid().ToString("N")
                                    , "0000", "0000", 0, Guid.NewGuid().ToString("N"),"",ref retInfo,ref clientIp);
                if (iret == 0)
                {
                    if (retInfo.Code == LockOperResultCode.Success)
                    {
                        _licenseInfo.LockNo = retInfo.Data.LockNo;
                        _licenseInfo.UserName = retInfo.Data.UserName;
                        _licenseInfo.Agent = retInfo.Data.Agent;
                        _licenseInfo.Version = retInfo.Data.Version;
                        _licenseInfo.UserCount = retInfo.Data.UserCount;
                        _licenseInfo.RegisteredDate = retInfo.Data.RegisteredDate;
                        _licenseInfo.SeriesNum = retInfo.Data.SeriesNum;
                        _licenseInfo.StateCode = retInfo.Data.StateCode;
                    }
                }
                // On failure, this returns the same unfilled model rather than null, so callers
                // must check its fields.
                return _licenseInfo;
            }
        }
        /// <summary>
        /// 本实体类实例
        /// </summary>
        public static ThirdApiContext Current
        {
            get
            {
                // Init is the only code here that creates the instance, so reading Current before
                // Init throws.
                if (Singleton<ThirdApiContext>.Instance == null)
                {
                    throw new InvalidOperationException("程序没有正确初始化!");
                }
                return Singleton<ThirdApiContext>.Instance;
            }
        }
        public static void Init()
        {
            // Calling Init again keeps the existing instance and its cached license data.
            if (Singleton<ThirdApiContext>.Instance == null)
            {
                Singleton<ThirdApiContext>.Instance = new ThirdApiContext();
            }
        }
    }
}
