/*
 * Returns the promotions that have State 'Y' and StopFlag 'N' as Promotion rows, one per linked
 * branch, with shopId echoed into each row.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;

    public class PromotionRepository : SingleRepository<Promotion>
    {
        /// <summary>
        /// A promotion without a branch row appears with a null BranchNo, unless a branch filter is
        /// given.
        /// </summary>
        public List<Promotion> GetPromotion(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("select ")
                .Append("@0 as shopid ", shopId)
                .Append(",b.BranchNo,a.* from cybr_bt_promotion as a ")
                .Append("left join cybr_bt_promotion_branch as b on b.PromotionNo = a.PromotionNo ")
                .Append("where StopFlag='N' and State='Y' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append("and b.BranchNo in (@0)", SplitBranchs(branchs));
            }
            return Query(sql).ToList();
        }

        /// <summary>
        /// Splits on commas, trims each part and strips one pair of surrounding single quotes:
        /// "'B1','B2'" gives B1, B2.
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
