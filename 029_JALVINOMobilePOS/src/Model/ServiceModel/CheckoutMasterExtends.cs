/*
 * Extension over checkout detail lists that counts entries whose FlagIsManE is false, with a null
 * list counting as zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    public static class CheckoutMasterExtends
    {
        /// <summary>
        /// 赠送，满减和满赠菜除外的记录数
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static int DetailCountWithOutManJian(this IList<CheckoutDetailModel> details)
        {
            if (details == null)
            {
                return 0;
            }
            // Example: three details with one flagged FlagIsManE returns 2.
            return details.Count(a => !a.FlagIsManE);
        }

    }
}
