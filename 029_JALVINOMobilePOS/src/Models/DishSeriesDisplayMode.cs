/*
 * Three dish-series display modes with implicit values 0 to 2; Original, as 0, is the default.
 */
namespace JALVINO.MobilePOS.Models
{
    public enum DishSeriesDisplayMode
    {
        Original,
        Custom,
        Cookbook
    }
}
