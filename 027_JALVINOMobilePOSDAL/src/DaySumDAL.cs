/*
 * Reads failed day-end summary notices, joined to the branch name, for branches whose IsAndroid
 * flag is 'A'. It filters by a business-day range and, optionally, by a comma-separated list of
 * branch numbers. Each instance builds its own SqlHelper from the configured connection string and
 * returns the raw DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;


using JALVINO.MobilePOS.Common;
using JALVINO.Tool.DB;
using JALVINO.Tool.Common;
using JALVINO.MobilePOS.ServiceModel;


namespace JALVINO.MobilePOS.DAL
{
    public class DaySumDAL
    {
        /// <summary>
        /// 数据库操作助手
        /// </summary>
        private SqlHelper _helper;
        public DaySumDAL()
        {
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }


        /// <summary>
        /// 日结失败记录
        /// </summary>
        /// <returns></returns>
        public DataTable DaySumUpErrorRecord(DateTime beginDate,DateTime endDate, string branchNos)
        {
            List<SqlParameter> spList = new List<SqlParameter>();
            // ProcessResult -1 selects only failed notices, and BETWEEN includes both the begin
            // day and the end day.
            string sql = "SELECT n.*,b.vch_company as BranchName FROM cyhq_day_sumup_notice n INNER JOIN t_hq_branch_info b ON n.BranchNo = b.ch_branchno WHERE b.IsAndroid = 'A' and n.ProcessResult = -1 and BusinessDay between @BeginDate and @EndDate";
            spList.Add(new SqlParameter("@BeginDate", beginDate.ToShortDateString()));
            spList.Add(new SqlParameter("@EndDate", endDate.ToShortDateString()));
            // Each branch gets its own parameter, so "01,02" becomes " and n.BranchNo in
            // (@BranchNo0,@BranchNo1)". A null or empty list adds no branch filter, so matching
            // notices from every flagged branch come back.
            if (!string.IsNullOrEmpty(branchNos))
            {
                string[] branches = branchNos.Split(',');
                List<string> names = new List<string>();
                for (int i = 0; i < branches.Length; i++)
                {
                    string name = "@BranchNo" + i;
                    names.Add(name);
                    spList.Add(new SqlParameter(name, branches[i]));
                }
                sql += string.Format(" and n.BranchNo in ({0})", string.Join(",", names.ToArray()));
            }
            return _helper.FillTable(sql, spList.ToArray());
        }
    }
}
