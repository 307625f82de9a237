/*
 * Totals a sequence of order lines in four ways: gross cost, cost scaled by each line's
 * IntDiscount percent, the value of present-flagged lines, and the sum of each line's own
 * CalcuateDiscount. The first three look up quantity the same way. A line whose ChSuitflag passes
 * IsTrue uses the quantity of its parent "P" line from the same sequence, but keeps its own price.
 * Any other line uses its own NumNum minus NumBack. OrderTableModel calls these sums on its
 * OrderDishes and on the filtered list it builds for promotions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    public static class OrderDishExtensions
    {

        /// <summary>
        /// Per line, quantity times NumPrice, plus NumPriceAdd and NumAllowance unscaled. Example:
        /// NumNum 3, NumBack 1, NumPrice 10, NumPriceAdd 2, NumAllowance 0 gives 2 × 10 + 2 = 22.
        /// An empty sequence sums to 0.
        /// </summary>
        public static decimal CalcuateCostAmount(this IEnumerable<OrderDishModel> orderDishes )
        {
            decimal num = orderDishes.Sum(o =>
            {
                if (o.ChSuitflag.IsTrue())
                {
                    OrderDishModel orderDish = null;
                    // Scanning from the end makes the last matching parent win. The sequence is
                    // enumerated again at each step, so it must yield the same items every time it
                    // is read.
                    for (int i = orderDishes.Count() - 1; i >= 0; i--)
                    {
                        // A blank ChSuitno is compared as the empty string, so it matches only a
                        // "P" line whose trimmed ChDishno is empty. ChDishno is trimmed, so it
                        // must not be null.
                        if (orderDishes.ToList()[i].ChDishno.Trim().Equals(string.IsNullOrWhiteSpace(o.ChSuitno) ? "" : o.ChSuitno.Trim()) && orderDishes.ToList()[i].ChSuitflag.Equals("P"))
                        {
                            orderDish = orderDishes.ToList()[i];
                            break;
                        }
                    }

                    // A suit line with no parent in the same sequence adds nothing, not even its
                    // NumPriceAdd or NumAllowance.
                    if (orderDish == null)
                    {
                        return 0.00M;
                    }
                    else
                        return (orderDish.NumNum - orderDish.NumBack) * o.NumPrice + o.NumPriceAdd + o.NumAllowance;
                }
                else
                    return (o.NumNum - o.NumBack) * o.NumPrice + o.NumPriceAdd + o.NumAllowance;
            });
            return num;
        }


        /// <summary>
        /// Same as the cost total, but the price part is scaled by IntDiscount percent before the
        /// allowance is added. Example: a base of 100 at 90 gives 90.
        /// </summary>
        public static decimal CalcuateCostAmountWithoutDiscount(this IEnumerable<OrderDishModel> orderDishes)
        {
            decimal num = orderDishes.Sum(o =>
            {
                if (o.ChSuitflag.IsTrue())
                {
                    OrderDishModel orderDish = null;
                    for (int i = orderDishes.Count() - 1; i >= 0; i--)
                    {
                        if (orderDishes.ToList()[i].ChDishno.Trim().Equals(string.IsNullOrWhiteSpace(o.ChSuitno) ? "" : o.ChSuitno.Trim()) && orderDishes.ToList()[i].ChSuitflag.Equals("P"))
                        {
                            orderDish = orderDishes.ToList()[i];
                            break;
                        }
                    }

                    if (orderDish == null)
                    {
                        return 0.00M;
                    }
                    else
                        return ((orderDish.NumNum - orderDish.NumBack) * o.NumPrice + o.NumPriceAdd) * o.IntDiscount * 0.01M + o.NumAllowance;
                }
                else
                    return ((o.NumNum - o.NumBack) * o.NumPrice + o.NumPriceAdd) * o.IntDiscount * 0.01M + o.NumAllowance;
            });
            return num;
        }

        public static decimal CalcuatePresentAmount(this IEnumerable<OrderDishModel> orderDishes)
        {
            // Only present-flagged lines are summed, but the parent search still scans the whole
            // orderDishes. NumAllowance is left out, and IntDiscount scales only quantity times
            // price. Example: quantity 2, NumPrice 15, IntDiscount 80, NumPriceAdd 1 gives 2 × 15
            // × 0.8 + 1 = 25.
            decimal num = orderDishes.Where(d => d.ChPresentflag.IsTrue()).Sum(o =>
            {
                if (o.ChSuitflag.IsTrue())
                {
                    OrderDishModel orderDish = null;
                    for (int i = orderDishes.Count() - 1; i >= 0; i--)
                    {
                        if (orderDishes.ToList()[i].ChDishno.Trim().Equals(string.IsNullOrWhiteSpace(o.ChSuitno) ? "" : o.ChSuitno.Trim()) && orderDishes.ToList()[i].ChSuitflag.Equals("P"))
                        {
                            orderDish = orderDishes.ToList()[i];
                            break;
                        }
                    }
                    // If no parent "P" line is found, the item counts as 0.
                    if (orderDish == null)
                    {
                        return 0.00M;
                    }
                    return (orderDish.NumNum - orderDish.NumBack) * o.NumPrice * o.IntDiscount * 0.01M + o.NumPriceAdd;

                }
                else
                    return (o.NumNum - o.NumBack) * o.NumPrice * o.IntDiscount * 0.01M + o.NumPriceAdd;
            });
            return num;
        }

        public static decimal CalcuateDiscountAmount(this IEnumerable<OrderDishModel> orderDishes)
        {
            // Each line computes its own discount through OrderDishModel.CalcuateDiscount; this
            // adds them up, giving 0 for an empty sequence.
            decimal num = orderDishes.Sum(o =>
            {
                return o.CalcuateDiscount();
            });
            return num;
        }
    }
}
