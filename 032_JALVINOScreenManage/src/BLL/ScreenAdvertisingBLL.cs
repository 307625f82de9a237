/*
 * Adds and removes advertising image rows for a screen, each call on its own connection from
 * Config.Current.
 */
using Dapper;
using JALVINO.Screen.Model;
using System.Data.SqlClient;

namespace JALVINO.Screen.BLL
{
    public class ScreenAdvertisingBLL
    {
        /// <summary>
        /// 新增广告图片 t_screen_advertising_info
        /// </summary>
        public void InsertAdvertisings(ScreenAdvertisingModel model)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // FlowId is not written here. DelAdvertisingsById later removes a single row by
                // that id, while ScreenInfoBLL.Delete removes them by screen number.
                conn.Execute("insert into t_screen_advertising_info(BranchNo, ScreenNo, FilePath) values(@BranchNo, @ScreenNo, @FilePath)", new { model.BranchNo, model.ScreenNo, model.FilePath });
            }
        }

        public void DelAdvertisingsById(int flowId)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                conn.Execute("delete from t_screen_advertising_info where FlowId = @flowId", new { flowId });
            }
        }
    }
}
