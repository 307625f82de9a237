/*
 * Keeps a per-install client key in a file under the application's config folder. It also reads
 * the download page size from an INI file under Data, with fixed defaults when that value cannot
 * be read.
 */
using JalviNo.SocketClient;
using System;
using System.IO;

namespace JalviNo.Dinner.MobileShop.ClientService.Util
{
    /// <summary>
    /// 本地数据工具
    /// </summary>
    public class LocalDataUtil
    {

        /// <summary>
        /// 获取客户端码
        /// </summary>
        /// <returns></returns>
        public static string GetClientKey()
        {
            // The lock stops two first calls in this process from each writing a different GUID.
            lock (LOCK_ITEM)
            {
                string configFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/ck.bin");
                // On the first run the folder and file are created and the new GUID is returned.
                // Later calls return the file's text exactly as stored.
                if (!File.Exists(configFileName))
                {
                    //确保目录存在：
                    CreateConfigPath();
                    string strNewClientGuid = Guid.NewGuid().ToString();
                    File.WriteAllText(configFileName, strNewClientGuid);

                    return strNewClientGuid;
                }
                return File.ReadAllText(configFileName);
            }
        }

        static void CreateConfigPath()
        {
            string configFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
            if (!Directory.Exists(configFolder))
            {
                Directory.CreateDirectory(configFolder);
            }
        }

        /// <summary>
        /// 获取下载分页
        /// </summary>
        /// <returns></returns>
        public static int GetDownLoadPageSizeSetting()
        {
            try
            {
                //每页请求数
                int pageSize = 25;
                string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data/HidePara.ini");
                // The default applies when the file or key is missing: 5 rows when the context
                // flag is true, 25 otherwise.
                if (JalviNoContext.GetIsWWW())
                {
                    pageSize = Convert.ToInt32(IniFileHelper.GetLocalSysParam("para", "rowsCount", "5", strFile));
                }
                else
                {
                    pageSize = Convert.ToInt32(IniFileHelper.GetLocalSysParam("para", "rowsCount", "25", strFile));
                }
                return pageSize;
            }
            catch
            {
                // A value that is not a number, such as abc, makes Convert.ToInt32 throw and ends
                // here with 25.
                return 25;
            }
        }

        #region 私有变量

        private static object LOCK_ITEM = new object();
        #endregion

    }
}
