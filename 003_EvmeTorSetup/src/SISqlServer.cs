/*
 * Locates a SQL Server installation and keeps its program folder, data folder, server name and sa
 * credentials in static properties shared by the setup code. GetPathFromReg reads the paths from
 * the registry, and CheckSQLPath checks a folder chosen by hand; both store the program folder in
 * SqlBinnPath. GetServerVersion uses ServerName, SAUser and SAPassword to query master, so those
 * must be set before it is called.
 */
using System;

namespace EvmeTor.Setup
{
    public class SISqlServer
    {
        /// <summary>
        /// Folder holding sqlservr.exe, set by GetPathFromReg or CheckSQLPath.
        /// </summary>
        public static string SqlBinnPath { get; set; }
        /// <summary>
        /// Data folder, formed from the registry SQLDataRoot value plus "\DATA".
        /// </summary>
        public static string SqlDBPath { get; set; }
        public static string ServerName { get; set; }

        public static string SAUser { get; set; }
        public static string SAPassword { get; set; }

        /// <summary>
        /// 获取SQL Server安装路径
        /// </summary>
        /// <returns></returns>
        public static string GetPathFromReg()
        {
            try
            {
                if (!SIRegHelper.IsRegKeyExists(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server", null))
                    throw new Exception("未发现SQL Server安装信息！");
                string sqlInstance = string.Empty;
                string regPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";
                // The value named SetupConfig.SqlName under Instance Names\SQL gives the instance
                // key name used below. On 64-bit systems it is read through Get64BitRegistryKey,
                // with the hive and subkey passed separately.
                if (Environment.Is64BitOperatingSystem)
                {
                    sqlInstance = SIRegHelper.Get64BitRegistryKey("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", SetupConfig.SqlName);
                }
                else
                    sqlInstance = SIRegHelper.GetRegistryKey(regPath, SetupConfig.SqlName, sqlInstance);
                // InstalledSqlInstance takes the configured name before it is known whether the
                // lookup found anything.
                SetupConfig.InstalledSqlInstance = SetupConfig.SqlName;
                if (!string.IsNullOrEmpty(sqlInstance))
                {
                    if (Environment.Is64BitOperatingSystem)
                    {
                        SqlBinnPath = SIRegHelper.Get64BitRegistryKey("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstance + @"\Setup", "SQLBinRoot");
                        SqlDBPath = SIRegHelper.Get64BitRegistryKey("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstance + @"\Setup", "SQLDataRoot") + "\\DATA";
                    }
                    else
                    {
                        SqlBinnPath = SIRegHelper.GetRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstance + @"\Setup", "SQLBinRoot", SqlBinnPath);
                        SqlDBPath = SIRegHelper.GetRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstance + @"\Setup", "SQLDataRoot", SqlBinnPath) + "\\DATA";
                    }
                }
                // SqlBinnPath is static, so when no instance name was found it still holds
                // whatever an earlier call or CheckSQLPath left there. Only an empty value raises
                // the error.
                if (!string.IsNullOrEmpty(SqlBinnPath))
                    return SqlBinnPath;
                else
                    throw new Exception("不能正确识别SQL Server安装信息！");
            }
            catch (Exception ex)
            {
                // Every failure, including the two raised above, is wrapped again, so the user
                // sees the prompt to choose the folders by hand followed by the inner message.
                throw new Exception("未发现SQL SERVER安装位置，请确认是否为SQL SERVER 2005以上版本？\n如果是，请手工选择SQL SERVER程序目录和数据安装路径！\r\n\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Accepts either the folder that directly contains sqlservr.exe or a parent whose Binn
        /// subfolder does; for example, "C:\X\MSSQL" passes when "C:\X\MSSQL\Binn\sqlservr.exe"
        /// exists. It never returns false, because every other case throws. A null path fails the
        /// first check, since Directory.Exists is false for null.
        /// </summary>
        public static bool CheckSQLPath(string sqlPath)
        {
            if (sqlPath == string.Empty || !System.IO.Directory.Exists(sqlPath))
                throw new Exception("选定位置未发现SQL SERVER安装信息！");
            if (System.IO.Directory.Exists(sqlPath) && System.IO.File.Exists(sqlPath + "\\sqlservr.exe"))
            {
                SqlBinnPath = sqlPath;
                return true;
            }
            sqlPath = System.IO.Path.Combine(sqlPath, "Binn");
            if (System.IO.Directory.Exists(sqlPath) && System.IO.File.Exists(sqlPath + "\\sqlservr.exe"))
            {
                SqlBinnPath = sqlPath;
                return true;
            }
            throw new Exception("未在选定位置下发现SQL Server程序，请确认[SQL Server安装位置]是否正确？");
        }

        /// <summary>
        /// 返回数据库版本
        /// </summary>
        /// <param name="isFullVersion">true:完整的，false：主要的</param>
        /// <returns></returns>
        public static string GetServerVersion(bool isFullVersion)
        {
            object versionStr;
            string sql;
            if (isFullVersion)
            {
                // SELECT @@Version
                sql = "select @@version";
            }
            else
            {
                sql = "select serverproperty('productversion')";
            }
            ////建立数据库versionStr连接
            SIDBHelper.DataBaseName = "Master";
            // SIDBHelper's connection settings are static, so this also points any later
            // SIDBHelper call at master with the sa credentials.
            SIDBHelper.Server = SISqlServer.ServerName;
            SIDBHelper.UserName = SISqlServer.SAUser;
            SIDBHelper.Password = SISqlServer.SAPassword;
            versionStr = SIDBHelper.GetSingle(sql);
            // A null or DBNull result is returned as an empty string.
            if (versionStr == null || versionStr == DBNull.Value)
                return "";
            return versionStr.ToString();
        }

    }
}
