/*
 * Feeds the display screens with branch and headquarters figures, each public method running one
 * stored procedure and returning its rows or first value. Proc and ProcScalar open a new
 * connection from Config.Current per call, so the methods share no state and can be called in any
 * order. topcount is passed through to the procedures unchanged. GetSystemIsHQ checks for the
 * headquarters branch table directly instead of calling a procedure.
 */
using Dapper;
using JALVINO.Screen.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.Screen.BLL
{
    /// <summary>
    /// 投屏数据：各 sp_screen_* 存储过程的结果行
    /// </summary>
    public class ScreenDataBLL
    {
        /// <summary>
        /// Rows come back as dynamic objects, so each procedure decides the column names and they
        /// are checked only when a caller reads them. The list is built before the connection
        /// closes.
        /// </summary>
        private List<dynamic> Proc(string name, object param = null)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query(name, param, commandType: CommandType.StoredProcedure).ToList();
            }
        }

        /// <summary>
        /// ExecuteScalar reads the first column of the first row; no rows gives null.
        /// </summary>
        private string ProcScalar(string name, object param = null)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.ExecuteScalar<string>(name, param, commandType: CommandType.StoredProcedure);
            }
        }

        public string GetBranchName(string branchno) { return ProcScalar("sp_screen_branch_name", new { branchno }); }

        /// <summary>
        /// Maps the first column of each row to a string, one entry per advertising image.
        /// </summary>
        public List<string> GetBranchAdvertising(string branchno)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query<string>("sp_screen_branch_advertising", new { branchno }, commandType: CommandType.StoredProcedure).ToList();
            }
        }

        public List<dynamic> GetBranchStatistics(string branchno) { return Proc("sp_screen_branch_statistics", new { branchno }); }

        public List<dynamic> GetBranchTrend(string branchno) { return Proc("sp_screen_branch_trend_sales", new { branchno }); }

        public List<dynamic> GetBranchDishSpecial(string branchno, int topcount) { return Proc("sp_screen_branch_dish_special", new { branchno, topcount }); }

        public List<dynamic> GetBranchDishSales(string branchno, int topcount) { return Proc("sp_screen_branch_dish_sales", new { branchno, topcount }); }

        public List<dynamic> GetBranchSpecialDishSales(string branchno, int topcount) { return Proc("sp_screen_branch_dish_special_sales", new { branchno, topcount }); }

        /// <summary>
        /// Runs the same procedure with the same parameters as GetBranchDishSales, so both return
        /// the same rows.
        /// </summary>
        public List<dynamic> GetBranchDishSalesChart(string branchno, int topcount) { return Proc("sp_screen_branch_dish_sales", new { branchno, topcount }); }

        public List<dynamic> GetBranchTypeSales(string branchno, int topcount) { return Proc("sp_screen_branch_type_sales", new { branchno, topcount }); }

        public List<dynamic> GetBranchMemberTypeRecharge(string branchno, int topcount) { return Proc("sp_screen_branch_recharge", new { branchno, topcount }); }

        public string GetHeadQuartersName() { return ProcScalar("sp_screen_headquarters_name"); }

        public List<dynamic> GetHeadQuartersStatistics() { return Proc("sp_screen_headquarters_statistics"); }

        public List<dynamic> GetHeadQuartersTrend() { return Proc("sp_screen_headquarters_trend_sales"); }

        public List<dynamic> GetHeadQuartersDishSales(int topcount) { return Proc("sp_screen_headquarters_dish_sales", new { topcount }); }

        public List<dynamic> GetHeadQuartersTypeSales(int topcount) { return Proc("sp_screen_headquarters_type_sales", new { topcount }); }

        public List<dynamic> GetHeadQuartersAreaSales(int topcount) { return Proc("sp_screen_headquarters_area_sales", new { topcount }); }

        public List<dynamic> GetHeadQuartersRecharge(int topcount) { return Proc("sp_screen_headquarters_recharge", new { topcount }); }

        /// <summary>
        /// Same call as GetHeadQuartersDishSales; likewise GetHeadQuartersTypeSalesChart repeats
        /// GetHeadQuartersTypeSales.
        /// </summary>
        public List<dynamic> GetHeadQuartersDishSalesChart(int topcount) { return Proc("sp_screen_headquarters_dish_sales", new { topcount }); }

        public List<dynamic> GetHeadQuartersTypeSalesChart(int topcount) { return Proc("sp_screen_headquarters_type_sales", new { topcount }); }

        /// <summary>
        /// type is passed to the procedure unchanged alongside topcount.
        /// </summary>
        public List<dynamic> GetHeadQuartersBranchSales(int topcount, int type) { return Proc("sp_screen_headquarters_branch_sales", new { topcount, type }); }

        /// <summary>
        /// 库中有总部门店表即为总部系统
        /// </summary>
        public bool GetSystemIsHQ()
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // object_id returns null when no such table exists in the current database, which
                // gives 0 and so false.
                return conn.ExecuteScalar<int>("select case when object_id('t_hq_branch_info') is null then 0 else 1 end") == 1;
            }
        }
    }
}
