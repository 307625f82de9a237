/*
 * Describes one shop's deployment, namely its paths, service, database connection, lock and serial
 * numbers, along with status texts for display. GetCurrentVersion fills Version and SqlStatus from
 * that shop's database, so ConnectionString must be set before it is called.
 */
using EVMETOR.Core.Data;
using EVMETOR.Middleware;
using System;
using System.Data;

namespace EVMETOR.ServerManagement.Models
{
    public class ShopViewModel
    {
        public string ShopName { get; set; }
        public string RegistPath { get; set; }
        public string ServicePath { get; set; }
        public string ServiceName { get; set; }
        public string ServicePort { get; set; }
        public string BSPath { get; set; }
        public string ConnectionString { get; set; }
        public string DbServer { get; set; }
        public string DbName { get; set; }
        public string LockNo { get; set; }
        public string SerialNo { get; set; }
        public string Version { get; set; }
        public string ServiceStatus { get; set; }
        public string BSStatus { get; set; }
        public string SqlStatus { get; set; }

        public void GetCurrentVersion()
        {
            // With no connection string the method returns at once and leaves Version and
            // SqlStatus unchanged, so they stay null unless set elsewhere.
            if (string.IsNullOrEmpty(this.ConnectionString))
            {
                return;
            }
            try
            {
                MsSqlHelper sqlHelper = new MsSqlHelper(this.ConnectionString);
                // The query text is fixed, so an empty parameter array is passed, and it reads the
                // vch_value stored under the sys_web_Version key.
                object ver_result = sqlHelper.ExecuteQueryAsSingle("SELECT vch_value FROM dbo.cybr_sys_parameter WHERE vch_parameter = 'sys_web_Version'", CommandType.Text, new System.Data.Common.DbParameter[0]);
                // A null result is stored as an empty string, so after a successful query Version
                // is never null.
                this.Version = ver_result == null ? "" : ver_result.ToString();
                this.SqlStatus = "正常";
            }
            catch (Exception ex)
            {
                // Any failure, including one from building the helper, ends up here: SqlStatus
                // gets the message after the error prefix, the full exception is logged, and
                // Version keeps its earlier value.
                this.SqlStatus = "数据库异常：" + ex.Message;
                Logger.Log(string.Format("查询数据库版本失败：{0}", ex.ToString()));
            }
        }
    }
}
