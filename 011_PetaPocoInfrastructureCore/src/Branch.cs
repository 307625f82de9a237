/*
 * Serves the store list and related lookups. BranchModel is a lazily created shared instance that
 * forwards each call to its own BranchRepository. The repository builds SQL Server queries with
 * the PetaPoco Sql builder and runs them through the SingleRepository base. The list and count
 * queries apply the same filter: registered, not stopped, micro flag '1', and an optional keyword
 * on name or address. A caller can therefore pair a page from GetBranchLog with the total from
 * GetRecordCount. The pay-id query reads the branch table without those filters.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 获取门店列表业务逻辑(单例模式)
    /// </summary>
    public class BranchModel
    {
        /// <summary>
        /// Each BranchModel instance creates its own repository. Code that goes through GetInstance
        /// shares the one created with the singleton.
        /// </summary>
        private readonly Repositories.BranchRepository _BranchRepository = new Repositories.BranchRepository();

        #region 单例
        
        /// <summary>
        /// The constructor is public, so calling new gives a separate instance with its own
        /// repository instead of the shared one.
        /// </summary>
        public BranchModel()
        {
        }

        /// <summary>
        /// volatile makes the fully built instance visible to other threads that read it at the
        /// first null check without taking the lock.
        /// </summary>
        private static volatile BranchModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static BranchModel GetInstance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that was waiting on the lock from creating a second instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new BranchModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 门店列表
        /// </summary>
        public List<Branch> GetBranchLog(string keyword, int startIndex, int endIndex)
        {
            return _BranchRepository.GetBranchLog(keyword, startIndex, endIndex);
        }


        /// <summary>
        /// 获取门店总数
        /// </summary>
        public string GetRecordCount(string keyword)
        {
            return _BranchRepository.GetRecordCount(keyword);
        }


        /// <summary>
        ///  获取所有店铺对应的siss_pay_id
        /// </summary>
        /// <returns></returns>
        public List<string> GetEvmetorPayId()
        {
            return _BranchRepository.GetEvmetorPayId();
        }



        #region 根据条件查询相关的记录 Where 其中“:param”代表一个有名称的参数     

        #endregion

        #endregion

        #region 复合业务逻辑


        #endregion
    }
}

namespace PetaPoco.Infrastructure.Core.Repositories
{

    /// <summary>
    /// 操作POS数据的Branch 类(单例类)
    /// </summary>
    public class BranchRepository : SingleRepository<Branch>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 门店列表
        /// </summary>
        public List<Branch> GetBranchLog(string keyword, int startIndex, int endIndex)
        {
            // Pages by numbering the filtered rows with ROW_NUMBER, ordered by branch number. It
            // keeps rows whose number lies within startIndex..endIndex, counting from 1 with both
            // ends included.
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by ch_branchno asc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            sql.Append("select ch_branchno,vch_company,vch_address from t_hq_branch_info where ch_regflag='Y' and ch_stopflag='N' and IsOpenMicro='1'");
            if (!string.IsNullOrEmpty(keyword))
            {
                // The leading space matters: the base select ends without one, so ' and' keeps the
                // keyword clause apart from IsOpenMicro='1'.
                sql.Append(" and");
                // Each Append numbers its own arguments, so @0 here and @0 in the address clause
                // are two parameters. Both carry the keyword wrapped in %, e.g. 'East' becomes
                // '%East%' and matches anywhere in the text.
                sql.Append("(vch_company like @0 ", new object[] { "%" + keyword + "%" });
                sql.Append("or ");
                sql.Append("vch_address like @0 )", new object[] { "%" + keyword + "%" });
            }
            sql.Append(") T ");
            sql.Append(") TT ");
            // The bounds are inserted as quoted text, and SQL Server converts them to the row
            // number's integer type for the comparison. For example, startIndex 11 and endIndex 20
            // return rows 11 through 20, ten rows at most.
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }


        /// <summary>
        /// 获取门店总数
        /// </summary>
        public string GetRecordCount(string keyword)
        {
            // Counts exactly the rows GetBranchLog pages through, so the total agrees with the
            // list for the same keyword.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            // Only registered, not stopped, micro-enabled branches are counted, as in the list.
            sql.Append("select ch_branchno,vch_company,vch_address from t_hq_branch_info where ch_regflag='Y' and ch_stopflag='N' and IsOpenMicro='1' ");
            if (!string.IsNullOrEmpty(keyword))
            {
                // The keyword filter is added only when a keyword is given.
                sql.Append("and ");
                sql.Append("(vch_company like @0 ", new object[] { "%" + keyword + "%" });
                sql.Append("or ");
                sql.Append("vch_address like @0 )", new object[] { "%" + keyword + "%" });
            }
            sql.Append(") T ");
            // The count comes back from Scalar as a string; callers parse it if they need a
            // number.
            return base.Scalar(sql);
        }


        /// <summary>
        ///  获取所有店铺对应的siss_pay_id
        /// </summary>
        /// <returns></returns>
        public List<string> GetEvmetorPayId()
        {
            List<string> list = new List<string>();
            System.Data.DataTable list1 = new System.Data.DataTable();
            // distinct returns each pay id once, even when several branches share it. No
            // registration, stop or micro filter is applied here.
            var sql = Sql.Builder.Append("select distinct evmetor_pay_id from t_hq_branch_info");
            base.Fill(list1, sql);
            // An empty table leaves the list empty rather than null.
            if (list1.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in list1.Rows)
                {
                    // A null column becomes an empty-string entry, because DBNull converts to an
                    // empty string.
                    list.Add(dr["evmetor_pay_id"].ToString());
                }
            }
            return list;
        }

        #endregion
    }
}
