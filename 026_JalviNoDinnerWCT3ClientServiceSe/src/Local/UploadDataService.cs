/*
 * Reads the store database's dishes with Dapper through the inherited Conn connection and returns
 * them as ItemInfo rows. Stopped dishes are left out. A dish yields one row per spec row that
 * matches, or a single row when it has none.
 */
using Dapper;
using JalviNo.Dinner.KB.ClientService.Services;
using JalviNo.Dinner.SocketMiddleware.Interface;
using JalviNo.Dinner.SocketMiddleware.Model;
using System.Collections.Generic;
using System.Linq;

namespace JalviNo.Dinner.WCT3.ClientService.Local
{
    /// <summary>
    /// 门店数据库中的菜品：每个规格一行，停用的菜品不列出
    /// </summary>
    public class UploadDataService : BaseService, IUploadDataService
    {
        public List<ItemInfo> GetItemInfo_ALl()
        {
            // Dish numbers are trimmed on both sides of the spec join so that padded char codes
            // still match. A dish with no spec row gets an empty spec, and isnull makes its price
            // fall back to the dish's own price columns. item_oldprice always comes from the dish.
            // Style 120 formats the times as yyyy-mm-dd hh:mi:ss.
            return Conn.Query<ItemInfo>(@"select LTrim(RTrim(d.ch_dishno)) as item_no, d.vch_dishname as item_name, LTrim(RTrim(d.ch_typeno)) as typeno, t.vch_typename as typename,
 u.vch_unitname as item_unit, isnull(p.vch_spec, '') as item_spec, isnull(p.num_price1, d.num_price1) as item_price,
 isnull(p.num_m_price1, d.num_m_price1) as item_m_price, d.num_price1 as item_oldprice,
 convert(varchar(19), d.ch_time1, 120) as ch_time1, convert(varchar(19), d.ch_time2, 120) as ch_time2
from cybr_bt_dish d
 left join cybr_bt_dish_type t on t.ch_typeno = d.ch_typeno
 left join cybr_bt_dish_unit u on u.ch_unitno = d.ch_unitno
 left join cybr_bt_dish_spec p on LTrim(RTrim(p.ch_dishno)) = LTrim(RTrim(d.ch_dishno))
where isnull(d.ch_stopflag, 'N') = 'N'").ToList();
        }
    }
}
