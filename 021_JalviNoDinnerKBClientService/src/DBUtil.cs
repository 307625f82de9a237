/*
 * Tests a SQL Server connection string by opening and closing a connection, turning any failure,
 * including a malformed string, into false.
 */
using System;
using System.Data.SqlClient;


namespace JalviNo.Dinner.KB.ClientService
{
    public static class DBUtil
    {
        /// <summary>
        /// 测试数据连接
        /// </summary>
        /// <param name="strConn"></param>
        /// <returns></returns>
        public static bool TestConnection(string strConn)
        {
            SqlConnection conn = null;
            
            try
            {
                conn = new SqlConnection(strConn);

                // Opening is the actual test; success means the server was reached and accepted
                // the login named in the string.
                conn.Open();
                conn.Close();
                conn.Dispose();

                return true;

            }
            catch (Exception ex)
            {
                try
                {
                    conn.Dispose();
                }
                catch
                {
                }

                return false;
            }
        }
    }
}
