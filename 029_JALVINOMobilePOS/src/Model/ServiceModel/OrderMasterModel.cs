/*
 * Holds one bill's header: its state and business-mode codes, operators, time stamps, and the list
 * of table orders under it. Each Calcuate method sums the matching calculation of every
 * OrderTableModel in Tables. Bill-level discount, allowance, points, present, cost and promotion
 * totals are therefore the per-table figures added up, with nothing cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    [Serializable]
    public class OrderMasterModel
    {
        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string Billno { get; set; }

        /// <summary>
        /// 账单状态:1点菜2结算3删除
        /// </summary>
        public virtual string State { get; set; }

        /// <summary>
        /// 开台服务员
        /// </summary>
        public virtual string Workno { get; set; }

        /// <summary>
        /// 服务员
        /// </summary>
        public virtual string OperID { get; set; }

        /// <summary>
        /// 更改时间
        /// </summary>
        public virtual DateTime OperDate { get; set; }

        /// <summary>
        /// 第一次点菜的时间
        /// </summary>
        public virtual DateTime FristOrderDishDate { get; set; }

        /// <summary>
        /// 开台时间
        /// </summary>
        public virtual DateTime Diningtime { get; set; }

        /// <summary>
        /// 退菜标记
        /// </summary>
        public virtual string Cancel { get; set; }

        /// <summary>
        /// 退菜日期
        /// </summary>
        public virtual DateTime? DtCancel { get; set; }

        /// <summary>
        /// 编辑账单，'0'代表非编辑账单状态，'1'代表编辑账单状态
        /// </summary>
        public virtual int Hangbillno { get; set; }

        /// <summary>
        /// 折扣方案编号
        /// </summary>
        public virtual string Disproject { get; set; }

        /// <summary>
        /// 主台号
        /// </summary>
        public virtual string MainTableno { get; set; }

        /// <summary>
        /// 营业模式 1就餐、7抢购、9内部核销
        /// </summary>
        public virtual string Busmode { get; set; }

        /// <summary>
        /// 营业类型1正常营业、2测试消费
        /// </summary>
        public virtual string Bustype { get; set; }

        /// <summary>
        /// 出锅标记 默认 N
        /// </summary>
        public virtual string Upflag { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public virtual int FlowNo { get; set; }

        /// <summary>
        /// 当Busmode=9的时候，1表示内部核销，2表示员工采购
        /// </summary>
        public virtual string Business { get; set; }

        public virtual string TogoOperID { get; set; }

        public virtual bool IsKitchenPrint { get; set; }

        public virtual bool IsWMAdditionalSelected { get; set; }

        public virtual bool IsKitchenPrintForReturn { get; set; }
        public virtual bool IsDishOutPrintForReturn { get; set; }

        /// <summary>
        /// Tables starts as an empty list because every sum method below calls Tables.Sum directly.
        /// With no tables they return 0, while a Tables set to null would make Enumerable.Sum throw
        /// ArgumentNullException.
        /// </summary>
        public OrderMasterModel()
        {
            this.Upflag = "N";
            this.Business = "1";
            this.State = "1";
            this.Busmode = "1";
            this.Tables = new List<OrderTableModel>();
            this.TogoOperID = string.Empty;
            this.IsKitchenPrint = false;
            this.IsWMAdditionalSelected = false;
            this.KcFlag = "";
          
        }
        
        /// <summary>
        /// Adds up each table's discount figure, so two tables giving 12 and 8 make the bill return
        /// 20.
        /// </summary>
        internal decimal CalcuateDiscountAmount()
        {
            decimal amount = Tables.Sum(t => t.CalcuateDiscountAmount());
            return amount;
        }
        /// <summary>
        /// Same per-table summing, applied to the allowance amounts.
        /// </summary>
        internal decimal CalcuateAllowAnceAmount()
        {
            decimal amount = Tables.Sum(x => x.CalcuateAllowAnceAmount());
            return amount;
        }

        /// <summary>
        /// Sums each table's CalcuatePointAmount result into one bill total.
        /// </summary>
        internal decimal CalcuatePointsAmount()
        {
            decimal amount = Tables.Sum(x => x.CalcuatePointAmount());
            return amount;
        }
        /// <summary>
        /// 计算赠送的总金额
        /// </summary>
        /// <returns></returns>
        internal decimal CalcuatePresentAmount()
        {
            // Bill total of presented dishes, built table by table.
            decimal amount = Tables.Sum(t => t.CalcuatePresentAmount());
            return amount;
        }

        /// <summary>
        /// 计算台位总成本的方法
        /// </summary>
        /// <returns>台位总成本</returns>
        internal decimal CalcuateCostAmount()
        {
            // Bill cost as the sum of each table's CalcuateCostAmount.
            decimal amount = Tables.Sum(t => t.CalcuateCostAmount());
            return amount;
        }

        /// <summary>
        /// Every total in this class reads this list on each call, so tables added or removed later
        /// change the next result.
        /// </summary>
        public IList<OrderTableModel> Tables { get; set; }

        /// <summary>
        /// 解码识别名称
        /// </summary>
        public string PrintName { get; set; }

        public bool IsPrePay { get; set; }

        public bool IsMultPay { get; set; }

        /// <summary>
        /// 餐厅叫号
        /// </summary>
        public string GetFoodNo { get; set; }
        
        /// <summary>
        /// 在线支付单号
        /// </summary>
        public virtual string ChBillnoOnLine { get; set; }


        /// <summary>
        /// 整单折扣备注
        /// </summary>
        public virtual string DiscountMemo { get; set; }

        /// <summary>
        /// 多扣库存标志
        /// </summary>
        public virtual string KcFlag { get; set; }

        /// <summary>
        /// 计算方案金额（已过时！废弃不再用）
        /// </summary>
        /// <param name="checkout">结账记录</param>
        /// <returns>优惠金额</returns>
        public decimal CalcuatePromotionSum(CheckoutMasterModel checkout)
        {
            // Hands the same checkout record to every table and sums the promotion amounts they
            // return. Unlike the other sum methods, this one is public.
            decimal amount = Tables.Sum(t => t.CalcuatePromotion(checkout));
            return amount;
        }
    }
}
