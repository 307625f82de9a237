/*
 * Carries what a client submits for a table. The order holds the table, operator, mobile number,
 * FirstOn and FirstPay. Each OrderDish holds its number, spec, quantity, prices, and its set-meal,
 * present, suspend and seat fields. Each OrderDishMemo holds a make id and text, quantity, price
 * and type. Quantities are decimals, so values such as 0.5 pass through unrounded.
 */
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class OrderActionConfirmOrder
    {
        public string TableNo { get; set; }
        public string OperId { get; set; }
        public string MobileNum { get; set; }
        public string FirstOn { get; set; }
        public string FirstPay { get; set; }

        public IList<OrderDish> Dishes { get; set; }
        /// <summary>
        /// Memos also come at order level in this list, apart from each dish's Memos list, and both
        /// use the OrderDishMemo shape.
        /// </summary>
        public IList<OrderDishMemo> billmemos { get; set; }
    }

    [Serializable]
    public class OrderDish
    {
        public string DishNo { get; set; }
        public string Spec { get; set; }
        public decimal Qty { get; set; }
        public int PadKey { get; set; }
        public decimal SalePrice { get; set; }
        public decimal AddPrice { get; set; }
        public string SuitFlag { get; set; }
        public string SuitNo { get; set; }
        public decimal SuitAddPrice { get; set; }
        public string PresentFlag { get; set; }
        public string PresentOperId { get; set; }
        public string SuspendFlag { get; set; }
        public string PresentDishNo { get; set; }
        public string PresentDishSpec { get; set; }
        public string SpecialPriceFlag { get; set; }
        public string SeatFlag { get; set; }
        public string SeatDishNo { get; set; }
        public string PresentReason { get; set; }

        public IList<OrderDishMemo> Memos { get; set; }
    }

    [Serializable]
    public class OrderDishMemo
    {
        public int Id { get; set; }
        public int PadOrderKey { get; set; }
        public string MakeId { get; set; }
        public string MakeMemo { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public string Type { get; set; }
    }
}
