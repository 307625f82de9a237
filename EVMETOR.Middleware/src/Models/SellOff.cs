/*
 * Holds one dish-and-spec key and display name with two decimal amounts, NumWarn and NumSale.
 */
namespace EVMETOR.Middleware.Models.SellOff
{
    /// <summary>
    /// 沽清
    /// </summary>
    public class DishWarnModel
    {
        public string DishNoAndSpec { get; set; }
        public string DishNameAndSpec { get; set; }
        public decimal NumWarn { get; set; }
        public decimal NumSale { get; set; }
    }
}
