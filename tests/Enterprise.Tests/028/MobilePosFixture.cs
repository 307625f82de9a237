using System;
using System.IO;
using System.Web;
using EVMETOR.Core.Data;
using JALVINO.MobilePOS.Common;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    /// <summary>MobilePosConfig is one per process: the mobile POS tests share it in one collection.</summary>
    [CollectionDefinition("MobilePos")]
    public class MobilePosCollection { }

    public static class MobilePos
    {
        public const string NoServer = "Data Source=127.0.0.1,1;Initial Catalog=pos;User ID=sa;Password=x;Connect Timeout=2";

        /// <summary>SQL Server settings (no server listens) for the BLL/DAL path.</summary>
        public static void UseSqlServer()
        {
            var config = MobilePosConfig.Current;
            config.ConnectionString = NoServer;
            config.ClientType = "1";
            config.SetupBranchNo = "0001";
            config.LockNo = "LOCK-TEST";
            config.CashLock = HttpRuntime.Cache;
        }

        /// <summary>A new SQLite file for the XSK services (ClientType "0").</summary>
        public static SqliteHelper UseSqlite(params string[] sqls)
        {
            UseSqlServer();
            var file = Path.Combine(Path.GetTempPath(), "mobilepos-" + Guid.NewGuid().ToString("N") + ".db");
            MobilePosConfig.Current.ClientType = "0";
            MobilePosConfig.Current.ConnectionString = "Data Source=" + file;
            var helper = new SqliteHelper(MobilePosConfig.Current.ConnectionString);
            foreach (var sql in sqls) helper.ExecuteQueryAsSingle(sql);
            return helper;
        }
    }
}
