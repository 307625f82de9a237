/*
 * Loads dish and table master data from the store PostgreSQL database. DishService builds one base
 * select, adds filters or a dish number condition, maps each row to a DishModel, and then attaches
 * a type model from the joined type columns. DiningTableService runs plain selects whose column
 * aliases match the model property names. Each query opens and disposes its own PGSqlHelper on
 * GlobalConfig.Current's connection string, so neither service keeps state.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using EVMETOR.Middleware.Models.BaseData;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Client.Common.Business.BaseData
{
    /// <summary>
    /// 菜品资料（门店 PostgreSQL：cybr_bt_dish 及其类别 cybr_bt_dish_type）
    /// </summary>
    public class DishService
    {
        /// <summary>
        /// The left join keeps dishes with no type row and leaves their type name and flag empty.
        /// Dish numbers are trimmed, and a missing member price reads as 0.
        /// </summary>
        private const string DishSql = @"select trim(a.ch_dishno) as ChDishno, a.vch_dishname as VchDishname, a.ch_typeno as ChTypeno, a.ch_seriesno as ChSeriesno,
                                                a.num_price1 as NumPrice1, coalesce(a.num_m_price1, 0) as NumMPrice1, a.ch_discount as ChDiscount, a.ch_curflag as ChCurflag,
                                                a.ch_suitflag as ChSuitflag, a.ch_stopflag as ChStopflag, t.vch_typename as TypeName, t.ch_dzqflag as DzqFlag
                                         from cybr_bt_dish a left join cybr_bt_dish_type t on a.ch_typeno = t.ch_typeno";

        public IList<DishModel> GetAllDishes(bool includeStop, bool includeSuit)
        {
            // where 1=1 lets each optional filter be appended with and.
            var sql = DishSql + " where 1=1";
            // Null flags count as N, so dishes with no flag are kept.
            if (!includeStop) sql += " and coalesce(a.ch_stopflag, 'N') <> 'Y'";
            if (!includeSuit) sql += " and coalesce(a.ch_suitflag, 'N') <> 'Y'";
            return Query(sql);
        }

        public DishModel GetSigleDish(string dishno)
        {
            // Matches on the trimmed number, so padding in the stored value does not matter;
            // returns null when no dish matches.
            return Query(DishSql + " where trim(a.ch_dishno) = @no", dishno).FirstOrDefault();
        }

        private static IList<DishModel> Query(string sql, string dishno = null)
        {
            using (var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
            {
                // The parameter is added only for a single-dish lookup.
                var table = db.ExecuteQueryAsDataTable(sql, CommandType.Text, dishno == null ? null : new[] { db.CreateParameter("@no", dishno) });
                var dishes = table.ToList<DishModel>();
                // Relies on ToList keeping row order, so dishes[i] pairs with Rows[i].
                for (int i = 0; i < dishes.Count; i++)
                {
                    var row = table.Rows[i];
                    // The type number goes into the model's ChSeriesno field.
                    dishes[i].TypeModel = new DishSeriesModel { ChSeriesno = dishes[i].ChTypeno, VchSeriesname = row["TypeName"].TryStr(), DzqFlag = row["DzqFlag"].TryStr() };
                }
                return dishes;
            }
        }
    }

    /// <summary>
    /// 餐桌资料（门店 PostgreSQL：cybr_bt_table、cybr_bt_table_type）
    /// </summary>
    public class DiningTableService
    {
        public IList<DiningTableModel> GetAllTables()
        {
            return Query<DiningTableModel>("select ch_tableno as Tableno, vch_tablename as Tablename, ch_typeno as Typeno, ch_areano as Areano, ch_billno as Billno from cybr_bt_table");
        }

        public IList<TableTypeModel> GetAllTableType()
        {
            return Query<TableTypeModel>("select ch_typeno as Typeno from cybr_bt_table_type");
        }

        public TableTypeModel GetTableTypeByTableno(string tableno)
        {
            // Reads the type number from the table row itself; returns null when the table number
            // is not found.
            return Query<TableTypeModel>("select ch_typeno as Typeno from cybr_bt_table where ch_tableno = @t", tableno).FirstOrDefault();
        }

        private static IList<T> Query<T>(string sql, string tableno = null) where T : new()
        {
            using (var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
            {
                // Column aliases must match T's property names for the mapping.
                return db.ExecuteQueryAsList<T>(sql, CommandType.Text, tableno == null ? null : new[] { db.CreateParameter("@t", tableno) });
            }
        }
    }
}
