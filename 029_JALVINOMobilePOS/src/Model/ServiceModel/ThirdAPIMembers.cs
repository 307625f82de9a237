/*
 * Extends the order dish, dish memo, table and checkout models with values derived at the till.
 * These include coupon-source checks on the WirlessNo prefix, the quantity still ordered after
 * returns, and a display name with spec. They also include the member-price discount. A table type
 * model is added as well, and the dining table queries fill its Typeno by column alias.
 */
using System;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    public partial class OrderDishModel
    {
        /// <summary>抖音券菜品（WirlessNo 以 TikTokInfo: 开头）</summary>
        public bool IsTikTokDish
        {
            // A null WirlessNo counts as empty, so a dish without one is simply not a TikTok dish.
            get { return (WirlessNo ?? "").StartsWith("TikTokInfo:"); }
        }

        /// <summary>美团券菜品（WirlessNo 以 MT_WCT: 开头）</summary>
        public bool IsMTTicketDish
        {
            get { return (WirlessNo ?? "").StartsWith("MT_WCT:"); }
        }

        /// <summary>加价菜</summary>
        public bool isPlusPrice { get; set; }

        /// <summary>茶位费：1 是</summary>
        public string is_tea_fee { get; set; }

        /// <summary>实点数量</summary>
        public decimal Qty { get { return NumNum - NumBack; } }

        /// <summary>
        /// For example, name Tea with spec Large gives Tea(Large); a null or empty spec gives the
        /// bare name.
        /// </summary>
        public string DishNameAndSpec
        {
            get { return string.IsNullOrEmpty(VchSpec) ? ChDishName : ChDishName + "(" + VchSpec + ")"; }
        }

        /// <summary>修改前的点菜数量</summary>
        public decimal DishCntOriginal { get; set; }

        /// <summary>
        /// 会员价优惠金额：按会员价点的菜，原价与实价之差
        /// </summary>
        public decimal CalcuateMemberPriceYHAmt()
        {
            // Dishes not ordered at member price give no discount, and neither do those whose
            // suite flag IsTrue() accepts.
            if (!IfMemberPrice || ChSuitflag.IsTrue()) return 0;
            // Counts only what remains after returns: 3 ordered, 1 returned, original price 20 and
            // price 18 gives 2 × 2 = 4.
            return (NumNum - NumBack) * (NumPriceOrg - NumPrice);
        }
    }

    public partial class OrderDishMemoModel
    {
        /// <summary>修改前的数量</summary>
        public decimal DishMemoCntOriginal { get; set; }
    }

    public partial class OrderTableModel
    {
        /// <summary>单据备注</summary>
        public string BillnoMemo { get; set; }

        /// <summary>服务费品项</summary>
        public DishModel ServiceDishModel { get; set; }

        public TableTypeModel TableType { get; set; }
    }

    public partial class CheckoutDetailModel
    {
        /// <summary>实收（顾客所付）金额</summary>
        public decimal NumReceived { get; set; }

        /// <summary>会员卡余额（打印用）</summary>
        public string CardAccountAmt { get; set; }
    }

    /// <summary>
    /// 餐桌类型 cybr_bt_table_type
    /// </summary>
    [Serializable]
    public class TableTypeModel
    {
        /// <summary>
        /// Holds ch_typeno, filled through the column aliases in the DiningTableService queries.
        /// </summary>
        public string Typeno { get; set; }
    }
}
