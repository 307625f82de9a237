/*
 * Loads the branch list by running sp_screen_branch_info on a fresh connection built from
 * Config.Current.
 */
using Dapper;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.Screen.BLL
{
    public class BranchBLL
    {
        /// <summary>
        /// 门店列表 sp_screen_branch_info
        /// </summary>
        public List<ItemModel> GetBranchInfos()
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // Columns map to ItemModel properties by name; the list is built before the
                // connection is disposed.
                return conn.Query<ItemModel>("sp_screen_branch_info", commandType: CommandType.StoredProcedure).ToList();
            }
        }
    }
}
