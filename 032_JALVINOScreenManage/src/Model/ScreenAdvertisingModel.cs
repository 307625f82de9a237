/*
 * FlowId identifies a row for deletion; BranchNo, ScreenNo and FilePath are the values inserted.
 */
namespace JALVINO.Screen.Model
{
    /// <summary>
    /// 投屏广告图片 t_screen_advertising_info
    /// </summary>
    public class ScreenAdvertisingModel
    {
        public int FlowId { get; set; }
        public string BranchNo { get; set; }
        public string ScreenNo { get; set; }
        public string FilePath { get; set; }
    }
}
