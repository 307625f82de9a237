/*
 * Row shape for sp_screen_info and t_screen_info. ScreenNo is assigned by ScreenInfoBLL.Insert.
 * Advertisings is filled only by ScreenInfoBLL.GetModel and stays null in GetScreens results.
 */
using System.Collections.Generic;

namespace JALVINO.Screen.Model
{
    /// <summary>
    /// 投屏信息 t_screen_info
    /// </summary>
    public class ScreenInfoModel
    {
        public string ScreenNo { get; set; }
        public string ScreenName { get; set; }
        public string BranchNo { get; set; }
        public string BranchName { get; set; }
        /// <summary>0:门店 1:总部</summary>
        public string Type { get; set; }
        public string TemplateType { get; set; }
        public string State { get; set; }
        public string Url { get; set; }
        /// <summary>广告图片</summary>
        public List<ScreenAdvertisingModel> Advertisings { get; set; }
    }
}
