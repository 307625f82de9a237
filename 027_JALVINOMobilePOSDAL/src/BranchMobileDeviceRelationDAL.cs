/*
 * Reads and changes which branch each mobile device belongs to, using one SqlHelper built from the
 * configured connection string. GetAllBranchInfo lists branches with a type label,
 * MobileDeviceBranch finds a device's branch, and BindRelation moves a device to a branch and
 * marks that branch as mobile in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALVINO.Tool.DB;
using System.Data;
using System.Data.SqlClient;
using JALVINO.MobilePOS.Common;
using JALVINO.Tool.Common;
using JALVINO.MobilePOS.Model;
namespace JALVINO.MobilePOS.DAL
{
    public class BranchMobileDeviceRelationDAL
    {
        private SqlHelper _helper;
        public BranchMobileDeviceRelationDAL()
        {
            if (this._helper == null)
            {
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// Only branches with ch_stopflag 'N' are listed, and only those that are unregistered or
        /// already mobile ('A'). The label is empty when no CASE arm matches, for example IsAndroid
        /// 'N' with ch_regflag 'N'.
        /// </summary>
        public DataTable GetAllBranchInfo()
        {
            string sqlCombin = string.Format(@"select ch_branchno,vch_company,CASE WHEN IsAndroid = 'N' AND ch_regflag = 'Y' THEN '实时型门店' WHEN IsAndroid = 'X' THEN '独立型门店' WHEN IsAndroid = 'A' THEN '移动型门店'  ELSE '' END AS vch_androidname from t_hq_branch_info where ch_stopflag = 'N' and (ch_regflag = 'N' OR  IsAndroid = 'A')");

            return this._helper.FillTable(sqlCombin, null);
        }

        public string MobileDeviceBranch(string mobiledeviceNo)
        {
            string sqlCombin = "SELECT ch_branchno FROM t_branch_mobiledevices_relation WHERE vch_mobiledevices = @mobiledeviceNo";
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@mobiledeviceNo", (object)mobiledeviceNo ?? string.Empty)
            };

            return this._helper.ExcuteForSingle(sqlCombin, parameters).ToString();
        }
        public void BindRelation(string branchno, string deviceno)
        {
            List<DataModel> models = new List<DataModel>();

            // Deleting first removes any earlier rows for this device, so rebinding moves it
            // rather than adding a second link.
            DataModel model1 = new DataModel()
            {
                SqlString = String.Format("DELETE FROM [t_branch_mobiledevices_relation] WHERE vch_mobiledevices = '{0}'", EscapeSql(deviceno))
            };
            models.Add(model1);

            DataModel model2 = new DataModel()
            {
                SqlString = String.Format(
                    "INSERT INTO [t_branch_mobiledevices_relation] ([ch_branchno],[vch_mobiledevices])" +
                    "VALUES ('{0}' ,'{1}')", EscapeSql(branchno), EscapeSql(deviceno))
            };
            models.Add(model2);

            // Setting IsAndroid 'A' and ch_regflag 'Y' makes GetAllBranchInfo keep listing the
            // branch under the mobile label.
            DataModel model3 = new DataModel()
            {
                SqlString = String.Format("UPDATE t_hq_branch_info SET IsAndroid = 'A',ch_regflag = 'Y' WHERE ch_branchno = '{0}'", EscapeSql(branchno)),
            };
            models.Add(model3);
            this._helper.ExcuteByTransaction(models);
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted literal, e.g. O'Neil becomes
        /// O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
