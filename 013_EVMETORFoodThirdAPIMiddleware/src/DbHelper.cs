using System;
using System.Data.SqlClient;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    public class DbHelper
    {
        [ThreadStatic]
        private static SqlConnection _sqlConn;

        [ThreadStatic]
        private static string _sqlConnString;

        public static SqlConnection SqlConn
        {
            get
            {
                // Created on first read per thread and per connection string, then reused on that
                // thread; this getter never opens or disposes it.
                string connString = ThirdApiContext.Current.DbConnectionString;
                if (_sqlConn == null || _sqlConnString != connString)
                {
                    _sqlConn = new SqlConnection(connString);
                    _sqlConnString = connString;
                }

                return _sqlConn;
            }
        }
    }
}
