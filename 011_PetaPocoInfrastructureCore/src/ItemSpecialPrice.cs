/*
 * Returns the special prices in effect at the moment of the query, one row per price per
 * participating store. ItemSpecialPriceModel is a lazily created shared instance that forwards to
 * ItemSpecialPriceRepository. Its single query joins the special-price table with its store table
 * and filters by date range, daily time window and two flags. The weekday columns are returned
 * as-is, so the caller decides whether today's weekday is enabled.
 */
using System.Linq;
using System.Collections.Generic;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 商品特价信息业务逻辑(单例模式)
    /// </summary>
    public class ItemSpecialPriceModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance keeps one for all calls.
        /// </summary>
        private readonly Repositories.ItemSpecialPriceRepository _ItemSpecialPriceRepository = new Repositories.ItemSpecialPriceRepository();

        #region 单例

        public ItemSpecialPriceModel()
        {
        }

        /// <summary>
        /// volatile ensures threads reading the field before the lock see a completed instance.
        /// </summary>
        private static volatile ItemSpecialPriceModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static ItemSpecialPriceModel GetInstance
        {
            get
            {
                // First check skips locking once created; second check under the lock prevents a
                // duplicate instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new ItemSpecialPriceModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 商品特价信息
        /// </summary>
        public List<ItemSpecialPrice> GetItemSpecialPriceInfo()
        {
            return _ItemSpecialPriceRepository.GetItemSpecialPriceInfo();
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
    /// 操作POS数据的ItemSpecialPrice 类(单例类)
    /// </summary>
    public class ItemSpecialPriceRepository : SingleRepository<ItemSpecialPrice>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 商品特价信息
        /// </summary>
        public List<ItemSpecialPrice> GetItemSpecialPriceInfo()
        {
            var sql = Sql.Builder.Append("SELECT ");
            sql.Append("a.ch_dishno DishNo,a.vch_spec Spec,a.num_price1 Price, ");
            sql.Append("b.ch_branchno BranchNo, dt_starttime BeginTime,dt_endtime EndTime, ");
            sql.Append("a.[ch_sun] Sun,a.[ch_mon] Mon,a.[ch_tues] Tue,a.[ch_wed] Wed,a.[ch_thurs] Thu, ");
            sql.Append("a.[ch_friday] Fri,a.[ch_sat] Sat ");
            sql.Append("FROM cyhq_bt_dish_special a ");
            // Joining on the flow id repeats each price for every store assigned to it. A price
            // with no store row is left out.
            sql.Append("join cyhq_bt_dish_special_branch b on a.int_flowID=b.int_flowid ");
            // dt_begin and dt_end bound the dates on which the price is valid, inclusive at both
            // ends, measured against the database server clock.
            sql.Append("where  dt_begin<= GETDATE() and dt_end>=getdate() ");
            sql.Append("and ch_state='N' and (ch_m_typeno='N' or ch_m_typeno='') ");
            // Style 24 formats as hh:mi:ss, so only the time of day is compared, and the
            // fixed-width text sorts like the time. For example, a window from 11:00:00 to
            // 14:00:00 matches at 12:30:00 on any day. A window such as 22:00:00 to 02:00:00 never
            // matches, since no time is both at least 22:00:00 and at most 02:00:00.
            sql.Append("and CONVERT(varchar, dt_starttime, 24) <= CONVERT(varchar, GETDATE(), 24) ");
            sql.Append("and CONVERT(varchar, dt_endtime, 24) >= CONVERT(varchar, GETDATE(), 24) ");
            // Newest operation date first, so when one dish has several active prices the most
            // recently entered one leads the list.
            sql.Append("order by dt_operdate desc ");

            return base.Query(sql).ToList();
        }
        #endregion
    }
}
