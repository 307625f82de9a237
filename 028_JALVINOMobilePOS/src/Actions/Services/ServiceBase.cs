/*
 * Base for store services: each instance opens the store database named in MobilePosConfig, SQLite
 * when ClientType is "0" and PostgreSQL otherwise. It offers a table lock held as an entry in the
 * config's CashLock under LockNo, a wipe-zero amount from XSKHelper, and a scalar query returned
 * as text. DbCommandExtensions adds parameter filling and operator permission checks, either on an
 * existing command's connection or through a database helper. Operator "0000" always passes.
 */
using EVMETOR.Core;
using EVMETOR.Core.Data;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.DAL;
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// Action服务类
    /// </summary>
    public abstract class ServiceBase
    {
        /// <summary>
        /// Static, so every service instance in the process checks and sets CashLock under the same
        /// monitor.
        /// </summary>
        protected static object _lockObj = new object();
        protected static string _systemBusyMsg = "系统繁忙，请稍候再试！";

        /// <summary>
        /// 获取进程锁
        /// </summary>
        protected bool _locked = false;

        /// <summary>
        /// 桌台锁数据库辅助类
        /// </summary>
        protected IDatabaseHelper _dbHelper;

        public ServiceBase()
        {
            // Each instance gets its own helper, built from the config current at construction.
            _dbHelper = OpenStoreDatabase();
        }

        /// <summary>
        /// 门店数据库：ClientType 为 0 时 SQLite，否则 PostgreSQL
        /// </summary>
        internal static IDatabaseHelper OpenStoreDatabase()
        {
            var config = MobilePosConfig.Current;
            return config.ClientType == "0" ? (IDatabaseHelper)new SqliteHelper(config.ConnectionString) : new PGSqlHelper(config.ConnectionString);
        }

        /// <summary>
        /// 表台锁
        /// </summary>
        public bool GetLock()
        {
            lock (_lockObj)
            {
                // Check and insert run inside one monitor, so two threads cannot both see the
                // entry missing and both get the lock.
                if (MobilePosConfig.Current.CashLock[MobilePosConfig.Current.LockNo] == null)
                {
                    // Stores _locked under LockNo with an expiry 30 seconds ahead and a zero
                    // TimeSpan, so a caller that never releases holds the table only until then.
                    MobilePosConfig.Current.CashLock.Insert(MobilePosConfig.Current.LockNo, _locked, null, DateTime.Now.AddSeconds(30), new TimeSpan());
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// 表台解锁
        /// </summary>
        public void ReleaseLock()
        {
            // Runs outside _lockObj and removes the entry for LockNo whichever caller inserted it.
            if (MobilePosConfig.Current.CashLock[MobilePosConfig.Current.LockNo] != null)
            {
                MobilePosConfig.Current.CashLock.Remove(MobilePosConfig.Current.LockNo);
            }
        }

        /// <summary>
        /// 获取抹零金额
        /// </summary>
        public decimal GetBlotout(decimal amount)
        {
            var param = new Newtonsoft.Json.Linq.JObject();
            param.Add("CostAmount", Newtonsoft.Json.Linq.JToken.FromObject(amount));
            // The amount is passed inside a JObject under the key CostAmount.
            return Business.XSKHelper.CalcuateWipeZero(param);
        }

        /// <summary>
        /// 执行单值查询
        /// </summary>
        public string ExecuteQueryAsSingleToString(string sql, System.Data.CommandType commandType, System.Data.Common.DbParameter[] parmaArry)
        {
            object ret = _dbHelper.ExecuteQueryAsSingle(sql, commandType, parmaArry);
            // A null scalar, such as an empty result, becomes an empty string.
            if (ret == null)
            {
                return "";
            }
            return ret.ToString();
        }
    }


    public static class DbCommandExtensions
    {
        public static void FillParameters(this System.Data.IDbCommand command, IEnumerable<System.Data.Common.DbParameter> parameters)
        {
            // Clearing first means reusing a command replaces earlier parameters rather than
            // adding to them.
            command.Parameters.Clear();
            foreach (var item in parameters)
            {
                command.Parameters.Add(item);
            }
        }
        /// <summary>
        /// 操作员权限（cybr_sys_oper_purview，同 027 CommonDAL.CheckHasPermission）：0000 有全部权限；该表不分明细，detailFlag 不参与
        /// </summary>
        private const string PermissionSql = "select count(1) from cybr_sys_oper_purview where LTrim(RTrim(vch_operID)) = @operId and ch_purviewno = @menuId";

        public static bool CheckHasPermission(this System.Data.IDbCommand command, string operId, string menuId, string detailFlag = "Y")
        {
            using (var check = command.Connection.CreateCommand())
            {
                // The check shares the caller's connection and transaction, so it runs inside that
                // transaction.
                check.Transaction = command.Transaction;
                check.CommandText = PermissionSql;
                foreach (var item in new[] { new[] { "@operId", operId }, new[] { "@menuId", menuId } })
                {
                    // Parameters come from the check command itself, so they match the
                    // connection's provider.
                    var parameter = check.CreateParameter();
                    parameter.ParameterName = item[0];
                    parameter.Value = item[1];
                    check.Parameters.Add(parameter);
                }
                // For "0000" the || skips the count; otherwise one or more matching rows grant
                // permission.
                return operId == "0000" || Convert.ToInt32(check.ExecuteScalar()) > 0;
            }
        }
        public static bool CheckHasPermission(this IDatabaseHelper dbHelper, string operId, string menuId, string detailFlag = "Y")
        {
            return operId == "0000" || Convert.ToInt32(dbHelper.ExecuteQueryAsSingle(PermissionSql, System.Data.CommandType.Text, new[] { dbHelper.CreateParameter("@operId", operId), dbHelper.CreateParameter("@menuId", menuId) })) > 0;
        }

    }
}
