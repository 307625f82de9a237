/*
 * Loads database and product settings from an XML file in the application base directory into the
 * shared Config.Current object, then proves them by opening a SQL Server connection. InitConfig
 * returns a failed ResponseResult when the file or a required element is missing, but a connection
 * failure is thrown. The password is tried as stored first. If that fails, it is DES-decrypted and
 * tried again.
 */
using JALVINO.Tool.Common;
using System;
using System.Web;
using JALVINO.Screen.Model;
using System.Xml;
using System.Data.SqlClient;

namespace JALVINO.Screen.Manage.Handlers
{
    /// <summary>
    /// Base for the ashx handlers; InitConfig fills Config.Current from JALVINO.Screen.config
    /// beside the application's base directory.
    /// </summary>
    public class BaseHandler
    {

        /// <summary>
        /// 读取配置文件
        /// </summary>
        protected ResponseResult InitConfig()
        { 
            try
            {
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                // The path is resolved against the AppDomain base directory, so it does not depend
                // on the process working directory.
                string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.Screen.config");
                Logger.RecordString("配置文件路径：" + path);
                if (System.IO.File.Exists(path))
                {
                    xDoc.Load(path);
                    // SelectSingleNode returns null for an absent element, and the checks below
                    // treat that the same as empty text.
                    System.Xml.XmlNode dbServer = xDoc.SelectSingleNode("/Configuration/DbAddress");//数据库地址
                    System.Xml.XmlNode dbName = xDoc.SelectSingleNode("/Configuration/DbName");//数据库名称
                    System.Xml.XmlNode loginName = xDoc.SelectSingleNode("/Configuration/LoginName");//登录名
                    System.Xml.XmlNode password = xDoc.SelectSingleNode("/Configuration/Password");//密码
                    System.Xml.XmlNode productName = xDoc.SelectSingleNode("/Configuration/ProductName");//设备名称
                    System.Xml.XmlNode weburl = xDoc.SelectSingleNode("/Configuration/Weburl");//网站地址
                    // Any of the five required elements that is missing or empty returns the same
                    // message, so the message does not name the element. Weburl is not checked.
                    if ((dbServer == null) || (string.IsNullOrEmpty(dbServer.InnerText)))
                    {
                        return new ResponseResult { Success = false, Message = "配置文件数据缺失！请联系管理员！" }; 
                    }
                    if ((dbName == null) || (string.IsNullOrEmpty(dbName.InnerText)))
                    {
                        return new ResponseResult { Success = false, Message = "配置文件数据缺失！请联系管理员！" };
                    }
                    if ((loginName == null) || (string.IsNullOrEmpty(loginName.InnerText)))
                    {
                        return new ResponseResult { Success = false, Message = "配置文件数据缺失！请联系管理员！" };
                    }
                    if ((password == null) || (string.IsNullOrEmpty(password.InnerText)))
                    {
                        return new ResponseResult { Success = false, Message = "配置文件数据缺失！请联系管理员！" };
                    } 
                    if ((productName == null) || (string.IsNullOrEmpty(productName.InnerText)))
                    {
                        return new ResponseResult { Success = false, Message = "配置文件数据缺失！请联系管理员！" };
                    }
                    // Set before the connection test; cleared again below if the connection
                    // cannot be opened.
                    Config.Current.ConnectionString = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};",dbServer.InnerText,dbName.InnerText, loginName.InnerText, password.InnerText);
                    // Unlike the string stored above, the logged string leaves out the Password
                    // part.
                    Logger.RecordString("数据库连接字符串：" + string.Format("Data Source={0};Initial Catalog={1};User ID={2};", dbServer.InnerText, dbName.InnerText, loginName.InnerText));
                    Config.Current.ProductName = productName.InnerText;
                    Config.Current.DB_ADDR = dbServer.InnerText;
                    Config.Current.DB_NAME = dbName.InnerText;
                    Config.Current.DB_User = loginName.InnerText;
                    Config.Current.DB_Pass = password.InnerText;
                    // An absent Weburl element leaves the value null rather than failing.
                    Config.Current.Weburl = weburl != null ? weburl.InnerText : null;
                    // This string is built from the fields just assigned, so it matches the string
                    // already stored. The open below only confirms that it works.
                    string constr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};", Config.Current.DB_ADDR, Config.Current.DB_NAME, Config.Current.DB_User, Config.Current.DB_Pass);
                    try
                    {
                        using (SqlConnection conn = new SqlConnection(constr))
                    {
                        // The connection is opened and disposed only as a login test; no command
                        // runs.
                        conn.Open();

                            Config.Current.ConnectionString = constr;
                    }
                    }
                    catch (Exception)
                    {
                        // The stored text is treated as DES-encrypted, and the decrypted value
                        // overwrites DB_Pass in Config.Current from here on.
                        string psw = LockHelper.DESDecrypt(Config.Current.DB_Pass);
                        Config.Current.DB_Pass = psw;
                        constr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};", Config.Current.DB_ADDR, Config.Current.DB_NAME, Config.Current.DB_User, Config.Current.DB_Pass);

                        try
                        {
                            using (SqlConnection conn = new SqlConnection(constr))
                        {
                            conn.Open();

                                Config.Current.ConnectionString = constr;
                        }
                        }
                        catch (Exception ex2)
                        {
                            // A second failure is thrown with the driver's message. The outer
                            // catch then empties the connection string before rethrowing.
                            throw new Exception("数据库连接失败！" + ex2.Message);
                        }
                    }
                    return new ResponseResult { Success = true};
                }
                // This is reached only when the file does not exist, and no Config.Current field
                // is changed.
                return new ResponseResult { Success = false, Message = "获取配置文件失败！请联系管理员！" };
            }
            catch (Exception ex)
            {
                // The empty value makes callers that test for an empty string, such as
                // BranchHandler, run InitConfig again on the next request.
                Config.Current.ConnectionString = string.Empty;
                throw ex;
            }
        }
    }
}
