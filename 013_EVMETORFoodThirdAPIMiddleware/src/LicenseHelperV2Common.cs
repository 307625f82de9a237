/*
 * Derives database connection details from the application's db_connection setting and exposes
 * them, along with a dynamic key and a database version stored in t_sys_system, through lazily
 * cached static properties. The connection string is built once at type initialization, with user
 * and password passed through POS_SIEncrypt.DESDecrypt, and every query here opens its own
 * short-lived SqlConnection on it. Initialize hands the derived host, address and database name to
 * a shared LibRequest instance. The encryption, decryption and signing methods forward to that
 * same instance, nearly all with their input unchanged. Post sends a JSON body over HTTP and
 * returns the raw response text.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WebLibrary;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// Apart from the caches below, the class holds no state. Only the DynamicKey and Db_V setters
    /// can replace a cached value once it is filled.
    /// </summary>
    public static class LicenseHelperV2Common
    {
        #region 变量

        /// <summary>
        /// One LibRequest instance shared by Initialize and every wrapper method below.
        /// </summary>
        private static readonly LibRequest LibUtil = new LibRequest();
        /// <summary>
        /// Computed once during type initialization, after LibUtil, because static field
        /// initializers run in text order. If the db_connection entry is missing, or building the
        /// string throws, the first use of this class fails with a TypeInitializationException.
        /// </summary>
        private static readonly string DbConnectionString = ConnectionString();

        #endregion

        #region 字段

        /// <summary>
        /// Lazily filled caches for DB_HOST, DB_ADDR and DB_NAME; once non-empty they are not
        /// recomputed.
        /// </summary>
        private static string _db_host = null;
        private static string _db_addr = null;
        private static string _db_name = null;
        /// <summary>
        /// Guards only _DynamicKey; the other caches are filled without locking, so concurrent
        /// first reads may each run their own lookup.
        /// </summary>
        private static object _lock_dynamic = new object();
        private static string _DynamicKey = string.Empty;
        /// <summary>
        /// Starts empty, and Db_V treats empty as not yet loaded.
        /// </summary>
        private static string _db_v = "";

        #endregion

        #region 属性

        /// <summary>
        /// 数据服务器地址
        /// </summary>
        public static string DB_HOST
        {
            get
            {
                // Both fallbacks below leave a non-empty value, so after the first read the host
                // is served from the cache.
                if (string.IsNullOrEmpty(_db_host))
                {
                    //优先取LocalHostIP
                    string connStr = LicenseHelperV2Common.DbConnectionString;
                    string ip = null;
                    try
                    {
                        // The first choice is the AddrSoftKey value from t_sys_system. A failed
                        // connection or query is swallowed and leads to the connection-string
                        // fallback.
                        using (var conn = new SqlConnection(connStr))
                        {
                            conn.Open();
                            SqlCommand command = new SqlCommand("select sys_var_value from t_sys_system where sys_var_id = 'AddrSoftKey'", conn);
                            var ret = command.ExecuteScalar();
                            // A missing row gives null and a NULL column gives DBNull; both leave
                            // ip null.
                            if (ret != null && !Equals(ret, DBNull.Value))
                            {
                                ip = ret.ToString().Trim();
                            }
                        }
                    }
                    catch { }                   

                    if (string.IsNullOrWhiteSpace(ip))
                    {
                        //再取数据库地址
                        try
                        {
                            var regex = new Regex("Data Source\\s*=([^,;\\\\]*)[\\S\\s]*;");
                            var ipmatch = regex.Match(connStr);
                            if(ipmatch != null && ipmatch.Groups.Count > 1)
                            {
                                // A local '.' server becomes 127.0.0.1. Any other capture is used
                                // as captured, so a space right after '=' stays part of the value.
                                ip = ipmatch.Groups[1].Value.Trim() == "." ? "127.0.0.1" : ipmatch.Groups[1].Value;
                            }
                        }
                        catch { }

                        // When neither source gives a usable value, the host falls back to the
                        // loopback address.
                        if (string.IsNullOrWhiteSpace(ip)) ip = "127.0.0.1";
                    }

                    _db_host = ip;
                }

                return _db_host;
            }
        }

        /// <summary>
        /// 数据服务器地址
        /// </summary>
        public static string DB_ADDR
        {
            get
            {
                // Unlike DB_HOST, this keeps the instance name and any non-default port, and it
                // reads only the connection string, never the database.
                if (string.IsNullOrEmpty(_db_addr))
                {
                    string v = null;
                    string connString = LicenseHelperV2Common.DbConnectionString;
                    // The keyword search ignores case. The value runs from the first '=' after the
                    // keyword to the next ';', so a Data Source at the end of the string with no
                    // semicolon yields the fallback.
                    int start1 = connString.ToLower().IndexOf("data source");
                    if (start1 >= 0)
                    {
                        connString = connString.Substring(start1);
                        start1 = connString.IndexOf("=");
                        if (start1 >= 0)
                        {
                            connString = connString.Substring(start1 + 1);
                            start1 = connString.IndexOf(";");
                            if (start1 >= 0)
                            {
                                v = connString.Substring(0, start1).Trim();
                                // Interior spaces are removed too, so '. \SQLEXPRESS' becomes
                                // '.\SQLEXPRESS' before the next check.
                                v = v.Replace(" ", "");
                                if (v.StartsWith(".\\")) v = "127.0.0.1" + v.Substring(1);
                                if (v.EndsWith(",1433")) v = v.Substring(0, v.Length - 5);
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(v)) v = "127.0.0.1";
                    _db_addr = v;
                }

                return _db_addr;
            }
        }

        /// <summary>
        /// 数据服务器数据库
        /// </summary>
        public static string DB_NAME
        {
            get
            {
                if (string.IsNullOrEmpty(_db_name))
                {
                    // Reads Initial Catalog, or its Database synonym, from the decrypted
                    // connection string. If none is set, the empty result is not cached and is
                    // re-read on every call.
                    SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(LicenseHelperV2Common.DbConnectionString);
                    _db_name = sb.InitialCatalog;
                }
                return _db_name;
            }
        }

        #endregion

        #region 新动态锁

        /// <summary>
        /// 获取动态密钥
        /// </summary>
        public static string DynamicKey
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once a key is cached, and
                // the inner test stops a waiting thread from querying again after another thread
                // has filled it. An empty database result is not cached, so every read retries
                // until a key is stored.
                if (string.IsNullOrEmpty(_DynamicKey))
                {
                    lock (_lock_dynamic)
                    {
                        if (string.IsNullOrEmpty(_DynamicKey))
                        {
                            _DynamicKey = DbDynamicKey();
                        }
                    }
                }
                return _DynamicKey;
            }
            set
            {
                lock (_lock_dynamic)
                {
                    // Replaces only the in-memory key; storing it in the database takes a separate
                    // DbDynamicKey call with the key.
                    _DynamicKey = value;
                }
            }
        }

        /// <summary>
        /// With no key, returns the stored dynamic_key value, or an empty string when the row is
        /// missing, the value is empty or the query fails. With a key, inserts or updates the
        /// dynamic_key row and returns an empty string whether or not the write succeeded. All
        /// exceptions are swallowed.
        /// </summary>
        public static string DbDynamicKey(string key = "")
        {
            string sql = "SELECT ISNULL(sys_var_value,'') FROM dbo.t_sys_system WHERE sys_var_id = 'dynamic_key'";
            // Upsert: creates the row with is_changed set to '否' when it is absent, otherwise
            // overwrites only sys_var_value.
            string sql1 =
                @"IF NOT EXISTS(SELECT 1 FROM dbo.t_sys_system WHERE sys_var_id = 'dynamic_key') 
INSERT INTO dbo.t_sys_system( sys_var_id ,sys_var_name, sys_var_value ,is_changed)
VALUES  ( 'dynamic_key', 'dynamic_key', @dynamic_key , '否' )
ELSE 
UPDATE dbo.t_sys_system
SET
sys_var_value=@dynamic_key WHERE sys_var_id='dynamic_key'";
            try
            {
                using (SqlConnection conn = new SqlConnection(DbConnectionString))
                {
                    try
                    {
                        string commandStr = "";
                        if (string.IsNullOrEmpty(key))
                        {
                            commandStr = sql;
                            SqlCommand command = new SqlCommand(commandStr, conn);
                            if (conn.State != System.Data.ConnectionState.Open)
                            {
                                conn.Open();
                            }

                            object ret = command.ExecuteScalar();
                            // An empty stored value falls through to the empty-string return
                            // below, which DynamicKey treats as not yet loaded.
                            if (ret != null && !string.IsNullOrEmpty(ret.ToString()))
                                return ret.ToString();
                        }
                        else
                        {
                            commandStr = sql1;
                            SqlCommand command = new SqlCommand(commandStr, conn);
                            // The key is bound as a VarChar(256) parameter rather than
                            // concatenated into the SQL text.
                            SqlParameter[] para = new[]
                            {
                                new SqlParameter("@dynamic_key", System.Data.SqlDbType.VarChar, 256)
                            };
                            para[0].Value = key;

                            command.Parameters.AddRange(para);
                            if (conn.State != System.Data.ConnectionState.Open)
                            {
                                conn.Open();
                            }

                            command.ExecuteNonQuery();
                        }
                        conn.Close();
                        return "";
                    }
                    catch
                    {
                        conn.Close();
                        return "";
                    }
                }
            }
            catch { }
            return "";
        }
        #endregion

        #region 数据库版本

        /// <summary>
        /// 获取数据库版本
        /// </summary>
        public static string Db_V
        {
            get
            {
                // Loaded lazily, and an empty result is retried on the next read.
                if (string.IsNullOrEmpty(_db_v))
                {
                    using (var conn = new SqlConnection(DbConnectionString))
                    {
                        try
                        {
                            string sql =
                                "SELECT ISNULL(sys_var_value,'') FROM t_sys_system WHERE sys_var_id='DataBase_Version'";
                            SqlCommand command = new SqlCommand(sql, conn);
                            if (conn.State != System.Data.ConnectionState.Open)
                            {
                                conn.Open();
                            }

                            object ret = command.ExecuteScalar();
                            if (ret != null && !string.IsNullOrEmpty(ret.ToString()))
                            {
                                // Keeps the second space-separated token of the stored value, so
                                // 'v 2.1.0 x' gives '2.1.0'. A value with only one token leaves
                                // the cache empty.
                                var strs = ret.ToString().Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                if (strs != null && strs.Length > 1)
                                {
                                    _db_v = strs[1];
                                }
                            }
                            else
                                _db_v = "";
                            conn.Close();
                        }
                        catch
                        {
                            conn.Close();
                            // A connection or query failure also gives an empty version rather
                            // than an exception.
                            _db_v = "";
                        }
                    }
                }

                return _db_v;
            }
            // Overrides the cached version in memory only; t_sys_system is not written.
            set
            {
                _db_v = value;
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Reads the db_connection entry and passes the user ID and password through
        /// POS_SIEncrypt.DESDecrypt. A blank decryption result keeps the configured value for that
        /// field.
        /// </summary>
        private static string ConnectionString()
        {
            string connString = System.Configuration.ConfigurationManager.ConnectionStrings["db_connection"].ConnectionString;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString);
            string userid = POS_SIEncrypt.DESDecrypt(builder.UserID);
            string passwd = POS_SIEncrypt.DESDecrypt(builder.Password);

            if (!string.IsNullOrWhiteSpace(userid)) builder.UserID = userid;
            if (!string.IsNullOrWhiteSpace(passwd)) builder.Password = passwd;

            return builder.ConnectionString;
        }


        /// <summary>
        /// 初始化锁参数
        /// </summary>
        public static void Initialize()
        {
            // Reading the three properties here fills their caches, so the database and
            // connection-string lookups run before LibUtil receives the values.
            LibUtil.ServerInfo(DB_HOST, DB_ADDR, DB_NAME);
        }

        /// <summary>
        /// 2004字符串加密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string strEncrypt2004(string s)
        {
            return LibUtil.strEncrypt2004(s);
        }

        /// <summary>
        /// 2004字符串解密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string strDecrypt2004(string s)
        {
            return LibUtil.strDecrypt2004(s);
        }

        /// <summary>
        /// 金额数据加密
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string of_amt_encrypt(decimal d)
        {
            return LibUtil.of_amt_encrypt(d);
        }

        /// <summary>
        /// 金额数据解密
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static decimal of_amt_decrypt(string d)
        {
            // Surrounding whitespace and tab characters are removed before the text reaches
            // LibUtil.
            return LibUtil.of_amt_decrypt(d.Trim().Trim('\x0009'));
        }

        public static decimal of_amt_decrypt_without_hello(string d)
        {            
            // Same body as of_amt_decrypt, with the same trimming.
            return LibUtil.of_amt_decrypt(d.Trim().Trim('\x0009'));
        }

        /// <summary>
        /// 编码数据加密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string IsscyEncrypt(string s)
        {
            return LibUtil.IsscyEncrypt(s);
        }

        /// <summary>
        /// 编码数据解密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string IsscyDecrypt(string s)
        {
            return LibUtil.IsscyDecrypt(s);
        }

        /// <summary>
        /// 请求数据加密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string EncryptRequest(string s)
        {
            return LibUtil.EncryptRequest(s);
        }
        
        /// <summary>
        /// 响应数据的解密方法
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string DecryptResponse(string s)
        {
            return LibUtil.DecryptResponse(s);
        }
        /// <summary>
        /// 响应数据的解密方法
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static string DecryptResponse(string s1, string s2)
        {
            return LibUtil.DecryptResponse(s1,s2);
        }

        /// <summary>
        /// 获取数据签名
        /// </summary>
        /// <param name="s1"></param>
        /// <returns></returns>
        public static string SignData(string s1)
        {
            return LibUtil.SignData(s1);
        }

        /// <summary>
        /// 获取DbCheck
        /// </summary>
        public static string GetDbCheckId()
        {
            // Returns the stored WEBXKFWDBID value trimmed, or an empty string when the value is
            // NULL or any connection or query error occurs.
            string connStr = LicenseHelperV2Common.DbConnectionString;
            string retStr = null;

            try
            {
                using (var conn = new SqlConnection(connStr))
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand("select sys_var_value from t_sys_system where sys_var_id = 'WEBXKFWDBID'", conn);
                    var result = command.ExecuteScalar();
                    if (!Equals(result, DBNull.Value))
                    {
                        retStr = result.ToString().Trim();
                    }
                }
            }
            catch
            {
            }
            return retStr ?? string.Empty;
        }

        /// <summary>
        /// 网络请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string Post(string url, string content)
        {
            HttpWebRequest myHttpWebRequest = null;
            string responseContent = string.Empty;
            try
            {
                myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                myHttpWebRequest.Method = "POST";
                myHttpWebRequest.ContentType = "application/json";
                myHttpWebRequest.Headers.Set("Pragma", "no-cache");
                // HttpWebRequest applies this 8000 ms limit separately to GetRequestStream and
                // GetResponse.
                myHttpWebRequest.Timeout = 8000;

                using (var writer = new StreamWriter(myHttpWebRequest.GetRequestStream(), Encoding.UTF8))
                {
                    writer.Write(content);
                    writer.Flush();

                    WebResponse myWebResponse = myHttpWebRequest.GetResponse();
                    using (var respStream = myWebResponse.GetResponseStream())
                    {
                        using (var reader = new StreamReader(respStream, Encoding.UTF8))
                        {
                            // The whole response body is read as UTF-8 text, whatever charset the
                            // server declares.
                            responseContent = reader.ReadToEnd();
                        }
                    }
                }
                return responseContent;
            }
            catch (Exception ex)
            {
                // Aborting releases the pending request before the exception is passed on; no
                // error becomes a return value.
                if (myHttpWebRequest != null)
                {
                    myHttpWebRequest.Abort();
                }
                throw ex;
            }
        }

        #endregion

    }
}
