/*
 * Pairs a boolean State with a Msg text.
 */
namespace JALVINO.Screen.Model
{
    /// <summary>
    /// 会员接口返回结果
    /// </summary>
    public class APIResult
    {
        public bool State { get; set; }
        public string Msg { get; set; }
    }
}
