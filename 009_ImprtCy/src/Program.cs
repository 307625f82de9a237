/*
 * Reads the "ImprtCy" connection string, stores its server and database names in
 * SICommFunc.appinfo, opens the shared connection and then starts FrmMain.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ImprtCy
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。连接串取自配置文件 connectionStrings "ImprtCy"
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The indexer returns null when the entry is missing, so reading ConnectionString then
            // throws before any window appears.
            string connStr = ConfigurationManager.ConnectionStrings["ImprtCy"].ConnectionString;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connStr);
            SICommFunc.appinfo.ServiceName = builder.DataSource;
            SICommFunc.appinfo.DbName = builder.InitialCatalog;
            SICommFunc.db.SqlConn = new SqlConnection(connStr);
            // A failed open is swallowed, so the form still starts, with the connection left
            // closed.
            try
            {
                SICommFunc.db.SqlConn.Open();
            }
            catch (Exception)
            {
                // 连接失败由 FrmMain 提示
            }
            Application.Run(new FrmMain());
        }
    }
}
