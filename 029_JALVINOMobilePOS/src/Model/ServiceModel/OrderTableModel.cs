/*
 * Holds one order header with its OrderDishes lines and derives order totals from them, mostly
 * through the OrderDishExtensions sums; CalcuateCostAmount also stores its result in Cost.
 * CalcuatePromotion works on lines rebuilt by serializing and deserializing OrderDishes. It drops
 * present lines and lines of excluded dish types. When the promotion's Fav is "Y" it also drops
 * every line that is not a plain full-price dish, and each dropped line with a parent removes or
 * shrinks that parent. CalcPresentDish spreads a leftover gifted quantity over other lines of the
 * same dish and spec. The constructor sets defaults, including an empty line list, so the sums
 * work on a new instance.
 */
using EVMETOR.Core;
using EVMETOR.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 单据主档实体对象
    /// </summary>
    [Serializable]
    public partial class OrderTableModel
    {
        public virtual string Billno { get; set; }

        public virtual string TableNo { get; set; }

        public virtual string TableName { get; set; }

        public virtual string State { get; set; }

        public virtual int Person { get; set; }

        public virtual string Memo { get; set; }

        public virtual string OperID { get; set; }

        public virtual string Waiter { get; set; }

        public virtual string MarkId { get; set; }

        public virtual DateTime DtOperdate { get; set; }

        public virtual string Cancel { get; set; }

        public virtual DateTime? DtCancel { get; set; }

        public virtual int Print { get; set; }

        public virtual decimal Cost { get; set; }

        public virtual string PayNo { get; set; }

        public virtual decimal Deposit { get; set; }

        public virtual string Continue { get; set; }

        public virtual string Workno { get; set; }

        public virtual string Upflag { get; set; }

        public virtual string WayNo { get; set; }

        public virtual string WayName { get; set; }

        /// <summary>
        /// table_no+"("+way_no+")"的组合成
        /// </summary>
        public virtual string TablenoAndWayno
        {
            get
            {
                // Each part is trimmed and a blank part is left out. TableNo "A01 " with WayNo "3"
                // gives "A01(3)", a blank TableNo gives "(3)", and both blank give the empty
                // string.
                string str = "";
                if (!string.IsNullOrWhiteSpace(TableNo))
                {
                    str += TableNo.Trim();
                }

                if (!string.IsNullOrWhiteSpace(WayNo))
                {
                    str += "(" + WayNo.Trim() + ")";
                }

                return str;
            }

        }

        public virtual string ChOrigin { get; set; }

        internal decimal CalcuateDiscountAmount()
        {
            decimal num = OrderDishes.CalcuateDiscountAmount();

            return num;
        }

        internal decimal CalcuateAllowAnceAmount()
        {
            // Only lines whose NumNum minus NumBack is above zero count, so a fully returned line
            // adds no allowance even when flagged.
            decimal num = OrderDishes.Where(x => x.ChAllowanceflag.IsTrue() && x.NumNum - x.NumBack > 0).Sum(o => o.NumAllowance);
            return num;
        }

        internal decimal CalcuatePointAmount()
        {
            decimal num = OrderDishes.Where(x => x.ChAllowanceflag.IsTrue() && x.ChDishflag.IsTrue() && x.NumNum - x.NumBack > 0).Sum(o => o.NumAllowance);
            return num;
        }

        internal decimal CalcuatePresentAmount()
        {
            decimal num = OrderDishes.CalcuatePresentAmount();

            return num;
        }

        internal decimal CalcuateCostAmount()
        {
            // The total is written to Cost as well as returned, so calling this refreshes the
            // stored header amount.
            Cost = OrderDishes.CalcuateCostAmount();
            return Cost;
        }

        internal decimal CalcuatePromotion(CheckoutMasterModel checkout)
        {
            decimal num = 0M;
            PromotionModel promotion = null;
            // With no checkout or no promotion the result stays 0.
            if (checkout != null)
            {
                promotion = checkout.Promotion;
                if(promotion != null)
                {
                    List<OrderDishModel> lsttemp = new List<OrderDishModel>();
                    // Fav exactly "Y" selects the strict path, which keeps only plain lines and
                    // returns their gross cost. Any other value, null included, keeps all
                    // non-present lines and subtracts the discount, present and allowance totals.
                    bool blflag = promotion.Fav == "Y";
                    List<string> lstExclude = new List<string>();
                    // Type numbers are trimmed here and ChTypeno is trimmed at comparison, so
                    // padding on either side does not stop a match.
                    if(promotion.ExcludeTypes != null && promotion.ExcludeTypes.Count > 0 )
                    {
                        foreach(PromotionTypeModel dishtype in promotion.ExcludeTypes)
                        {
                            lstExclude.Add(dishtype.Typeno.Trim());
                        }
                    }
                    OrderMasterModel ordertemp = new OrderMasterModel();

                    // The loop changes NumNum and removes items, so it runs on lstorig, rebuilt
                    // from these bytes, rather than on the OrderDishes entries.
                    byte[] binaryDataResult = EVMETOR.Core.Utils.SerializationHelper.SerializeObjectToBytes(OrderDishes);
                    //原始对象
                    List<OrderDishModel> lstorig = EVMETOR.Core.Utils.SerializationHelper.DeserializeObjectFromBytes<List<OrderDishModel>>(binaryDataResult);
                    foreach (OrderDishModel orderDish in lstorig)
                    {
                        if(blflag)
                        {
                            // A line is plain only when no allowance, member-price, present,
                            // special or suit flag is set, ChFaviurable is not "Y", ParentFlowid
                            // is null and ChConsult is "0". It also needs IntDiscount of 100 and a
                            // Dish whose ChCurflag is not true. Every other line is skipped on
                            // this path.
                            if (!(!orderDish.IfAllowance && !orderDish.IfMemberPrice && !orderDish.IfPresent
                                && !orderDish.IfSpecial && !orderDish.IfSuit && !(orderDish.ChFaviurable == "Y") && !(orderDish.ParentFlowid != null) && !(orderDish.ChConsult != "0") && orderDish.IntDiscount == 100 && (orderDish.Dish != null && !orderDish.Dish.ChCurflag.IsTrue())))
                            {
                                // lsttemp only holds lines already visited, so a parent listed
                                // after its child is not found and the child then has no effect.
                                if(orderDish.ParentFlowid != null)
                                {
                                    OrderDishModel orderDish1 = lsttemp.FirstOrDefault(a => a.IntId == orderDish.ParentFlowid);
                                    if (orderDish1 == null)
                                        continue;
                                    // For a present child, VchMemo is read as a count of parent
                                    // units to take off; for any other child the whole parent is
                                    // dropped.
                                    if(orderDish.IfPresent && !string.IsNullOrEmpty(orderDish.VchMemo))
                                    {
                                        decimal nummemo = 0M;
                                        // An unparsable memo leaves nummemo at 0, which reaches
                                        // the branch that drops the whole parent.
                                        decimal.TryParse(orderDish.VchMemo, out nummemo);
                                        if (nummemo >= 1)
                                        {
                                            
                                            // Example with a parent of NumNum 3, NumBack 0: a memo
                                            // of 2 lowers NumNum to 1, a memo of 3 removes the
                                            // parent, and 5 removes it and passes 2 on to
                                            // CalcPresentDish.
                                            if (nummemo > orderDish1.NumNum - orderDish1.NumBack)//数量大于主菜数量
                                            {
                                                // Removing the parent first keeps CalcPresentDish
                                                // from finding it again by dish number and spec.
                                                lsttemp.Remove(orderDish1);
                                                // The parent's remaining quantity is cast to int
                                                // before subtracting, so any fractional part of it
                                                // is dropped.
                                                nummemo -= (int)(orderDish1.NumNum - orderDish1.NumBack);
                                                CalcPresentDish(lsttemp, orderDish1, nummemo);
                                            }
                                            else if (nummemo == orderDish1.NumNum - orderDish1.NumBack)
                                            {
                                                lsttemp.Remove(orderDish1);
                                            }
                                            else
                                            {
                                                orderDish1.NumNum -= nummemo;
                                            }
                                        }
                                        else
                                        {
                                            lsttemp.Remove(orderDish1);
                                        }
                                    }
                                    else
                                    {
                                        lsttemp.Remove(orderDish1);
                                    }
                                }

                                continue;
                            }
                        }
                        // Present lines never enter lsttemp on either path.
                        if(!orderDish.IfPresent)
                        {
                            // Dish is read only when an exclusion list exists, so lines without a
                            // Dish pass when nothing is excluded.
                            if(lstExclude.Count <= 0 || !lstExclude.Contains(orderDish.Dish.ChTypeno.Trim()))
                            {
                                lsttemp.Add(orderDish);
                            }
                        }
                    }

                    num = lsttemp.CalcuateCostAmount();

                    if(blflag == false)
                    {
                        // The allowance is summed from the filtered list, so only qualifying lines
                        // reduce the result.
                        decimal allowance = lsttemp.Where(x => x.ChAllowanceflag.IsTrue() && x.NumNum - x.NumBack > 0).Sum(o => o.NumAllowance);
                        // Example: cost 100, discount 10, present 5 and allowance 3 give 100 − 10
                        // − 5 − 3 = 82.
                        num = (num - lsttemp.CalcuateDiscountAmount() - lsttemp.CalcuatePresentAmount() - allowance);
                    }


                }
                
            }
            return num;
        }

        //找到除赠送外的主菜
        public void CalcPresentDish(List<OrderDishModel> list,OrderDishModel mainOrderDish,decimal baseNum)
        {
            // Matching uses plain equality on ChDishno and VchSpec, without trimming, and takes
            // the first such line in list order.
            OrderDishModel orderdish = list.Find(a => a.ChDishno == mainOrderDish.ChDishno && a.VchSpec == mainOrderDish.VchSpec);
            if(orderdish != null)
            {
                // Each pass either removes a whole line and recurses with the rest, or subtracts
                // the rest from one line and stops. It also stops when nothing matches, leaving
                // the remainder unapplied. Example: baseNum 2 against lines with 1 and 4 remaining
                // removes the first and lowers the second's NumNum by 1.
                if(baseNum >= orderdish.NumNum - orderdish.NumBack)
                {
                    list.Remove(orderdish);
                    baseNum -= (orderdish.NumNum - orderdish.NumBack);
                    CalcPresentDish(list, mainOrderDish, baseNum);
                }
                else
                {
                    orderdish.NumNum -= baseNum;
                }
            }
        }

        /// <summary>
        /// 单据明细表
        /// </summary>
        public IList<OrderDishModel> OrderDishes { get; set; }

        public OrderTableModel()
		{
			// Starting with an empty line list lets every total above run on a new order without a
			// null check.
			OrderDishes = new List<OrderDishModel>();
			TableNo = "Q000";
			Person = 1;
			Upflag = "N";
			State = "1";
			ChOrigin = "XX";
		}
    }
}
