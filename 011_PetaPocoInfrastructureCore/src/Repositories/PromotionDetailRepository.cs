/*
 * Returns the item lines of open gift sheets and promotion sheets for a shop as PromotionDetail
 * rows. UNION ALL combines three selects: the gift item of each gift sheet, the items in that
 * sheet's details, and the lines of promotion sheets. The branch left joins repeat each line once
 * for every branch of its sheet. The combined result is wrapped as derived table d, so the
 * optional branch filter applies to all three sources at once.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;

    public class PromotionDetailRepository : SingleRepository<PromotionDetail>
    {
        /// <summary>
        /// A null or empty branchs returns every row, including rows whose BranchNo is null because
        /// the sheet has no branch row. With a filter, those rows drop out, because null never
        /// matches IN.
        /// </summary>
        public List<PromotionDetail> GetPromotionDetail(string shopId, string branchs)
        {
            // Gift sheets are taken when ch_state is 'N', and promotion sheets when their master's
            // ch_state is 'Y'. int_flowID is converted to text so it can share the SheetNo column
            // with ch_sheetno. Columns are combined by position and take their names from the
            // first select.
            var sql = Sql.Builder.Append("select *,ROW_NUMBER() OVER(ORDER BY SheetNo DESC) AS IntId from( ")
                .Append("select @0 as ShopId, ", shopId)
                .Append("b.ch_branchno as BranchNo, ")
                .Append("convert(varchar,a.int_flowID) as SheetNo,")
                .Append("0 as IntId, ")
                .Append("a.ch_presentno as ItemNo,")
                .Append("a.vch_pre_spec as ItemSpec, ")
                .Append("a.num_num as Mum_Num ")
                .Append(" from cyhq_bt_dish_present as a ")
                .Append("left join cyhq_bt_dish_present_branch as b on a.int_flowid = b.int_flowid ")
                .Append("where a.ch_state='N' ")
                .Append("union all ")
                .Append("select @0 as ShopId, ", shopId)
                .Append("b.ch_branchno as BranchNo, ")
                .Append("convert(varchar,a.int_flowID) as SheetNo,")
                .Append("0 as IntId, ")
                .Append("a.ch_dishno as ItemNo, ")
                .Append("a.vch_spec as ItemSpec, ")
                .Append("a.num_qty as Mum_Num ")
                .Append("from cyhq_bt_dish_present_details as a ")
                .Append("left join cyhq_bt_dish_present_branch as b on a.int_flowid = b.int_flowid ")
                .Append("left join cyhq_bt_dish_present as c on c.int_flowid = a.int_flowid ")
                .Append("where c.ch_state='N' ")
                .Append("union all ")
                .Append("select @0 as ShopId, ", shopId)
                .Append("b.ch_branchno as BranchNo, ")
                .Append("a.ch_sheetno as SheeNo, ")
                .Append("a.int_id as IntId, ")
                .Append("a.ch_dishno as ItemNo, ")
                .Append("a.vch_spec as ItemSpec, ")
                .Append("a.num_num as Mum_Num ")
                .Append("from t_bt_dish_promotion_detail as a ")
                .Append("left join t_bt_dish_promotion_branch as b on a.ch_sheetno = b.ch_sheetno ")
                .Append("left join t_bt_dish_promotion_master as c on c.ch_sheetno = a.ch_sheetno ")
                .Append("where c.ch_state='Y' ")
                .Append(") as d");
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append(" where BranchNo in (@0)", SplitBranchs(branchs));
            }
            return Query(sql).ToList();
        }

        /// <summary>
        /// Splits on commas and trims each part. It removes one pair of surrounding single quotes
        /// and collapses doubled quotes, so "'B1','O''K'" gives B1, O'K.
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
