/*
 * Three serializable download request types; DownloadSuitItem adds nothing to DownloadDish, so it
 * carries the same clsNo and isMobilePOS values.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class DownloadSuitDetail
    {
        public int MaxFlowId { get; set; }

    }
    [Serializable]
    public class DownloadDish
    {
        /// <summary>
        /// 类别
        /// </summary>
        public string clsNo { get; set; }

        /// <summary>
        /// Y/N
        /// </summary>
        public string isMobilePOS { get; set; }
    }
    [Serializable]
    public class DownloadSuitItem : DownloadDish
    {
    }

}
