/*
 * Row shape for sp_screen_dish results; only ch_dishno and vch_spec are written back to
 * t_screen_dish_out.
 */
namespace JALVINO.Screen.Model
{
    /// <summary>
    /// 沽清菜品 t_screen_dish_out
    /// </summary>
    public class DishSpecial
    {
        public bool Selected { get; set; }
        public string ch_dishno { get; set; }
        public string vch_dishname { get; set; }
        public string vch_spec { get; set; }
    }
}
