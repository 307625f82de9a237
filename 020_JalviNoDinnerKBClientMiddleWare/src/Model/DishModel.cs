/*
 * Carries one dish's data: shop and branch, item and type codes and names, unit and spec, three
 * decimal prices, a count, a state code and two time strings. Every field is an auto-property with
 * no logic.
 */
using System.Security.Cryptography.X509Certificates;

namespace JalviNo.Dinner.KB.ClientMiddleWare.Model
{
    public class DishModel
    {
        public string ShopId { get; set; }

        public string BranchNo { get; set; }

        public string ItemNo { get; set; }

        public string ItemName { get; set; }

        public string TypeNo { get; set; }

        public string TypeName { get; set; }

        public string Unit { get; set; }

        public string Spec { get; set; }

        /// <summary>
        /// The prices are decimal, so amounts in base-ten fractions such as 0.10 are stored
        /// exactly.
        /// </summary>
        public decimal Price { get; set; }

        public decimal Mprice { get; set; }

        public decimal OldPrice { get; set; }

        public int ZFCount { get; set; }

        /// <summary>
        /// 0:上架 1:下架 2:沽清
        /// </summary>
        public string ItemState { get; set; }

        public string ChTime1 { get; set; }

        public string ChTime2 { get; set; }
    }
}
