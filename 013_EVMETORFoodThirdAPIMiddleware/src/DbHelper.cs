using System.Data.SqlClient;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    public class DbHelper
    {
        private static SqlConnection _sqlConn;

        public static SqlConnection SqlConn
        {
            get
            {
                // Created once on first read and then shared; this getter never opens or disposes
                // it.
                if (_sqlConn == null)
                {
                    _sqlConn = new SqlConnection(ThirdApiContext.Current.DbConnectionString);
                }

                return _sqlConn;
            }
        }
    }
}
