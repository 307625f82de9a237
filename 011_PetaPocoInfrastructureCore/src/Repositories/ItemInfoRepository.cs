/*
 * Builds and runs one SQL Server query that returns the sellable items of a shop, per branch, as
 * ItemInfo rows. The query is a UNION of two selects. The first reads each downloaded dish with
 * its branch price, its unit and either its series or its type. The second lists the component
 * dishes of set meals for each branch that downloaded the set. The optional branch list is parsed
 * by SplitBranchs, and PetaPoco expands the resulting list into an IN clause in each half of the
 * union.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;
    
    public class ItemInfoRepository : SingleRepository<ItemInfo>
    {
        /// <summary>
        /// type "max" switches the grouping columns, the join and the null filter to the series
        /// table; any other value uses the type table. type must not be null, because Equals is
        /// called on it. A null or empty branchs leaves the branch filter off, so every branch is
        /// returned.
        /// </summary>
        public List<ItemInfo> GetItemInfo(string shopId, string type,string branchs)
        {
            var sql = Sql.Builder.Append("SELECT ")
                .Append("@0 as shopid,", shopId)
                .Append("o.ch_branchno as branch_no, ")
                .Append("b.ch_dishno as item_no, ")
                .Append("b.vch_dishname as item_name, ");
            if (type.Equals("max"))
            {
                sql = sql.Append("c.ch_seriesno as typeno, ")
                    .Append("c.vch_seriesname as typename, ");
            }
            else
            {
                sql = sql.Append("c.ch_typeno as typeno, ")
                    .Append("c.vch_typename as typename, ");
            }
                // For a set dish (ch_suitflag 'Y') the row carries its own dish number as
                // ch_suitno, '0' as int_suititem and 1 as num_num. For any other dish these are
                // null, null and 0, so both halves of the union fill the same set-meal columns.
                sql = sql.Append("a.vch_spec as item_spec, ")
                    .Append("a.num_price1 as item_price, ")
                    .Append("a.num_m_price1 as item_mprice,")
                    .Append("e.vch_unitname as unit, ")
                    .Append("b.ch_suitflag as suitflag, ")
                    .Append("CASE b.ch_suitflag WHEN 'Y' THEN b.ch_dishno ELSE NULL END as ch_suitno, ")
                    .Append("CASE b.ch_suitflag WHEN 'Y' THEN '0' ELSE NULL END as int_suititem, ")
                    .Append("CASE b.ch_suitflag WHEN 'Y' THEN 1 ELSE 0 END as num_num ")
                    .Append("from t_hq_dish_download o ")       
                    .Append("join t_hq_dish_price a on o.ch_branchno = a.ch_branchno and o.ch_dishno = a.ch_dishno and o.vch_spec=a.vch_spec ")
                    .Append("join cybr_bt_dish b on a.ch_dishno=b.ch_dishno ");
            if (type.Equals("max"))
            {
                sql = sql.Append("join cybr_bt_dish_series as c on b.ch_seriesno = c.ch_seriesno ");
            }
            else
            {
                sql = sql.Append("join cybr_bt_dish_type c on b.ch_typeno=c.ch_typeno ");
            }
                sql = sql.Append("join cybr_bt_dish_unit e on e.ch_unitno = b.ch_unitno ")
                .Append("where b.ch_electscale='N' and b.ch_stopflag='N' and b.ch_curflag='N' ");
            if (type.Equals("max"))
            {
                sql = sql.Append("and c.vch_seriesname is not null ");
            }
            else
            {
                sql = sql.Append("and c.vch_typename is not null ");
            }
            // The branch condition is appended before "union", so it limits the first select only;
            // the second select gets its own copy below.
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append("and o.ch_branchno in (@0)", SplitBranchs(branchs));
            }
            // UNION removes identical rows from the combined result. Columns are matched by
            // position and named after the first select, so this select must keep the same column
            // count and order. The set half joins t_hq_dish_download on the set number and uses a
            // fixed type name.
            sql = sql.Append("union ")
                .Append("select ")
                .Append("@0 as shopid, ", shopId)
                .Append("c.ch_branchno as branch_no ")
                .Append(",a.ch_dishno as item_no ")
                .Append(",b.vch_dishname as item_name ")
                .Append(",b.ch_typeno as typeno ")
                .Append(",'套餐明细' as typename ")
                .Append(",a.vch_spec as item_spec ")
                .Append(",b.num_price1 as item_price ")
                .Append(",b.num_m_price1 as item_mprice ")
                .Append(",d.vch_unitname as unit ")
                .Append(",b.ch_suitflag as suitflag ")
                .Append(",a.ch_suitno as ch_suitno ")
                .Append(",a.int_suititem as int_suititem ")
                .Append(",a.num_num as num_num ")
                .Append("from cybr_bt_dish_suit as a ")
                .Append("join cybr_bt_dish b on b.[ch_dishno]= a.ch_dishno ")
                .Append("join t_hq_dish_download c on c.ch_dishno = a.ch_suitno ")
                .Append("join cybr_bt_dish_unit d on d.ch_unitno = b.ch_unitno ")
                .Append("where 1=1 ");
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append("and c.ch_branchno in (@0)", SplitBranchs(branchs));
            }
            return Query(sql).ToList();
        }

        /// <summary>
        /// Turns a comma-separated branch string into the values for the IN parameter. Each part is
        /// trimmed, and one pair of surrounding single quotes is removed with doubled quotes
        /// collapsed: " 'A1', 'O''K' ,B2" gives A1, O'K, B2. Unquoted parts pass through trimmed. A
        /// trailing comma adds an empty string.
        /// </summary>
        private static List<string> SplitBranchs(string branchs)
        {
            var list = new List<string>();
            foreach (var part in branchs.Split(','))
            {
                var item = part.Trim();
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                list.Add(item);
            }
            return list;
        }
    }
}
