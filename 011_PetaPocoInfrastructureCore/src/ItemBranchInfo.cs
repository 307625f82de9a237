/*
 * Supplies store rows for stores whose stop flag is 'N'. ItemBranchInfoModel is a lazily created
 * shared instance that forwards to ItemBranchInfoRepository. GetItemBranchInfo returns typed rows
 * tagged with the caller's shop id, optionally limited to a comma-separated list of store numbers.
 * GetDataTable returns an untyped table of number and name, filtered by a substring on either
 * column.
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
    /// 门店信息业务逻辑(单例模式)
    /// </summary>
    public class ItemBranchInfoModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance from GetInstance uses a
        /// single repository for all calls.
        /// </summary>
        private readonly Repositories.ItemBranchInfoRepository _ItemBranchInfoRepository = new Repositories.ItemBranchInfoRepository();

        #region 单例
        
        public ItemBranchInfoModel()
        {
        }

        /// <summary>
        /// volatile publishes the completed instance to threads that read the field before the
        /// lock.
        /// </summary>
        private static volatile ItemBranchInfoModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static ItemBranchInfoModel GetInstance
        {
            get
            {
                // Lock-free check first. The second check inside the lock keeps a waiting thread
                // from creating another instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new ItemBranchInfoModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 门店信息
        /// </summary>
        public List<ItemBranchInfo> GetItemBranchInfo(string shopId, string branchs)
        {
            return _ItemBranchInfoRepository.GetItemBranchInfo(shopId, branchs);
        }


        /// <summary>
        /// 门店信息
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return _ItemBranchInfoRepository.GetDataTable(strWhere);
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
    /// 操作POS数据的ItemBranchInfo 类(单例类)
    /// </summary>
    public class ItemBranchInfoRepository : SingleRepository<ItemBranchInfo>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 门店信息
        /// </summary>
        public List<ItemBranchInfo> GetItemBranchInfo(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("SELECT ");
            // shopId is not read from the table. It is bound as @0 and echoed as a constant
            // column, so every row carries the caller's shop id.
            sql.Append( "@0 as shopid,a.ch_branchno as branch_no,a.vch_company as branch_name,a.ch_stopflag as stop_flag,", new object[] { shopId } );
            sql.Append( "a.vch_address as branch_address,a.vch_tel as tel " );
            sql.Append("from t_hq_branch_info as a ");
            sql.Append("where a.ch_stopflag='N' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                // SplitBranchs turns the text into a list, and PetaPoco expands a list argument
                // into one parameter per item. For example, "001,002" becomes in (@0,@1) with
                // values 001 and 002.
                sql.Append("and a.ch_branchno in (@0)", new object[] { SplitBranchs(branchs) });
            }

            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Accepts store numbers separated by commas, with or without spaces and single quotes. For
        /// example, " '001', '002',," splits into four pieces, trims to "001", "002", "", "", and
        /// the empty ones are dropped, leaving [001, 002].
        /// </summary>
        private static List<string> SplitBranchs(string branchs)
        {
            return branchs.Split(',')
                .Select(b => b.Trim().Trim('\''))
                .Where(b => b.Length > 0)
                .ToList();
        }

        #endregion


        /// <summary>
        /// 门店信息row 和 col
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            DataTable ds = new DataTable();
            var sql = Sql.Builder.Append("select ch_branchno as BranchNo, vch_company as BranchName from dbo.t_hq_branch_info ");
            sql.Append("where ch_stopflag='N' ");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // One %strWhere% value serves both LIKE tests, so the text may occur anywhere in
                // either the store number or the name.
                sql.Append("and (ch_branchno like @0 or vch_company like @0)", new object[] { "%" + strWhere + "%" });
            }

            base.Fill(ds, sql);
            // An empty result is returned as null, not as an empty table, so callers must test for
            // null before reading rows.
            if (ds.Rows.Count == 0)
                return null;
            return ds;
        }
    }
}
