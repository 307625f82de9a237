/*
 * Manages the sold-out dish list in t_screen_dish_out. It lists sold-out dishes, pages through the
 * remaining ones by series and type, and saves or removes choices. A dish is identified by its
 * dish number plus spec, and each method opens its own connection from Config.Current.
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
    /// <summary>
    /// 沽清菜品 t_screen_dish_out
    /// </summary>
    public class ScreenDishOutBLL
    {
        /// <summary>
        /// 已沽清菜品 sp_screen_dish @type=1
        /// </summary>
        public List<DishSpecial> GetDishsOut()
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query<DishSpecial>("sp_screen_dish", new { type = 1 }, commandType: CommandType.StoredProcedure).ToList();
            }
        }

        /// <summary>
        /// 未沽清菜品分页 sp_screen_dish @type=0：当页数据与总数两个结果集
        /// </summary>
        public PagedModel GetDishs(string seriesNo, string typeNo, int pageIndex, int pageSize)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            using (var reader = conn.QueryMultiple("sp_screen_dish", new { type = 0, seriesNo, typeNo, pageIndex, pageSize }, commandType: CommandType.StoredProcedure))
            {
                // The result sets must be read in order: the page rows first, then the total
                // count.
                var data = reader.Read<DishSpecial>().ToList();
                int count = reader.ReadFirst<int>();
                // Rounds up: 45 rows at 20 per page gives (45 + 19) / 20 = 3 pages, and 0 rows
                // gives 0. pageSize must be above zero for the division.
                return new PagedModel { data = data, dataCount = count, pageCount = (count + pageSize - 1) / pageSize };
            }
        }

        public List<ItemModel> GetDishSeries()
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query<ItemModel>("sp_screen_dish_series", commandType: CommandType.StoredProcedure).ToList();
            }
        }

        public List<ItemModel> GetDishType(string seriesno)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query<ItemModel>("sp_screen_dish_type", new { seriesno }, commandType: CommandType.StoredProcedure).ToList();
            }
        }

        public void SaveDishOut(List<DishSpecial> list)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // Dapper runs the insert once per list item, so an empty list inserts nothing.
                conn.Execute("insert into t_screen_dish_out(ch_dishno, vch_spec) values(@ch_dishno, @vch_spec)", list.Select(a => new { a.ch_dishno, a.vch_spec }));
            }
        }

        public void DelDishOut(List<DishSpecial> list)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // isnull on both sides lets a null spec match an empty one, so a dish without a
                // spec is found however its spec was stored.
                conn.Execute("delete from t_screen_dish_out where ch_dishno = @ch_dishno and isnull(vch_spec, '') = isnull(@vch_spec, '')", list.Select(a => new { a.ch_dishno, a.vch_spec }));
            }
        }
    }
}
