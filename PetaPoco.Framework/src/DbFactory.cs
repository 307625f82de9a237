/*
 * Supplies the repositories' connection string, read again from ConfigurationManager on each
 * access. It throws ConfigurationErrorsException when no connectionStrings entry exists.
 */
using System.Configuration;
using System.Linq;

namespace PetaPoco.Framework
{
    /// <summary>
    /// 数据库连接配置：取配置文件 connectionStrings 中最后一项（本程序的连接，排在机器级配置之后）
    /// </summary>
    public static class DbFactory
    {
        public static string ConnectionString
        {
            get
            {
                var settings = ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().LastOrDefault();
                if (settings == null) throw new ConfigurationErrorsException("配置文件中没有数据库连接字符串");
                return settings.ConnectionString;
            }
        }
    }
}
