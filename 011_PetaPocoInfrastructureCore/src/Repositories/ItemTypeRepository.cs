/*
 * Returns the item categories in use at each branch of a shop as ItemType rows. Type "max" reads
 * the series table and any other value reads the type table. In both cases a grouped subquery over
 * downloaded dishes yields one row per category and branch that has at least one downloaded dish,
 * and the category table is joined to it for the number and name. The optional branch list is
 * parsed by SplitBranchs and expanded into an IN clause.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;

    public class ItemTypeRepository : SingleRepository<ItemType>
    {
        /// <summary>
        /// type must be non-null because Equals is called on it. A null or empty branchs returns
        /// all branches. In both queries useflag is the literal 'N' and intorder is null.
        /// </summary>
        public List<ItemType> GetItemType(string shopId, string type,string branchs)
        {
            if (type.Equals("max"))
            {
                // The GROUP BY on series and branch makes each pair appear once. MAX(ch_dishno) is
                // only the aggregate that the grouping permits and is not read by the outer
                // select.
                var sql = Sql.Builder.Append("select ")
                    .Append("@0 as shopid ", shopId)
                    .Append(",f.ch_branchno as branch_no ")
                    .Append(",o.ch_seriesno as [type_no] ")
                    .Append(",o.vch_seriesname as [type_name] ")
                    .Append(",'N' as useflag ")
                    .Append(",null as intorder ")
                    .Append("from cybr_bt_dish_series as o ")
                    .Append("join ")
                    .Append("(select MAX(a.ch_dishno)as ch_dishno,a.ch_seriesno,b.ch_branchno from cybr_bt_dish as a ")
                    .Append("join t_hq_dish_download as b on a.ch_dishno = b.ch_dishno group by ch_seriesno,ch_branchno) ")
                    .Append("as f on f.ch_seriesno = o.ch_seriesno");
                if (!string.IsNullOrEmpty(branchs))
                {
                    sql = sql.Append(" where f.ch_branchno in (@0)", SplitBranchs(branchs));
                }
                return Query(sql).ToList();
            }
            else
            {
                // Unlike the series query, the download join here also matches vch_spec, so a dish
                // counts only for the spec that the branch downloaded.
                var sql = Sql.Builder.Append("select ")
                    .Append("@0 as shopid ", shopId)
                    .Append(",d.ch_branchno as branch_no ")
                    .Append(",o.ch_typeno as [type_no] ")
                    .Append(",o.vch_typename as [type_name] ")
                    .Append(",'N' as useflag ")
                    .Append(",null as intorder ")
                    .Append("from cybr_bt_dish_type as o ")
                    .Append("join ")
                    .Append("(select MAX(a.ch_dishno)as ch_dishno,a.ch_typeno,b.ch_branchno from cybr_bt_dish a ")
                    .Append("join t_hq_dish_download as b on a.ch_dishno = b.ch_dishno and a.vch_spec = b.vch_spec group by ch_typeno,ch_branchno) ")
                    .Append("as d on d.ch_typeno = o.ch_typeno");
                if (!string.IsNullOrEmpty(branchs))
                {
                    sql = sql.Append(" where d.ch_branchno in (@0)", SplitBranchs(branchs));
                }
                return Query(sql).ToList();
            }
        }

        /// <summary>
        /// Splits on commas and trims each part. It strips one pair of surrounding single quotes
        /// and collapses doubled quotes, so "'B1', 'B2'" gives B1, B2.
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
