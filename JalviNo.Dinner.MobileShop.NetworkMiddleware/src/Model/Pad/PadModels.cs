/*
 * Plain data shapes for a tablet menu with no logic of their own. A MenuPageModel holds one
 * numbered page of PageDishModel items under a menu type, a dish series and a dish type. Each dish
 * may list SpecModel entries that carry their own price, old price, sale-out, warning-count,
 * discount, promotion and bind_table_typenos values. PadDishMenuTemplate pairs a menu type with a
 * dish category id, so every rule about these values lives in the code that fills or reads them.
 */
using System.Collections.Generic;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad
{
    /// <summary>
    /// 平板菜谱中的菜品
    /// </summary>
    public class PageDishModel
    {
        public string ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string TypeNo { get; set; }
        public string Type { get; set; }
        public string category { get; set; }
        public string piny { get; set; }
        public string seriesno { get; set; }
        public string seriesname { get; set; }
        public string DishSpec { get; set; }
        /// <summary>
        /// Price and OldPrice are nullable, so a dish with no price holds null rather than zero;
        /// SpecModel repeats the same nullable pair for each spec.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? OldPrice { get; set; }
        public string SaleOut { get; set; }
        public decimal? WarnCount { get; set; }
        public string DiscountInfo { get; set; }
        public string Promotions { get; set; }
        public string bind_table_typenos { get; set; }
        public List<SpecModel> Spec { get; set; }
    }

    public class SpecModel
    {
        public string Name { get; set; }
        public decimal? Price { get; set; }
        public decimal? OldPrice { get; set; }
        public string SaleOut { get; set; }
        public decimal? WarnCount { get; set; }
        public string DiscountInfo { get; set; }
        public string Promotions { get; set; }
        public string bind_table_typenos { get; set; }
    }

    /// <summary>
    /// 平板菜谱页
    /// </summary>
    public class MenuPageModel
    {
        public string MenuType { get; set; }
        public string DishSeriesNo { get; set; }
        public string DishSeriesName { get; set; }
        public string DishTypeNo { get; set; }
        public string DishTypeName { get; set; }
        public List<PageDishModel> Items { get; set; }
        public int PageNumber { get; set; }
    }

    /// <summary>
    /// 平板菜谱版式模板
    /// </summary>
    public class PadDishMenuTemplate
    {
        public string MenuType { get; set; }
        public string DishCategoryId { get; set; }
    }
}
