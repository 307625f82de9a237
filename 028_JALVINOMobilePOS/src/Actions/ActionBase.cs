/*
 * Gives every action class one shared message hook and a helper that reports exceptions through
 * it.
 */
using System;

namespace JALVINO.MobilePOS.Actions
{
    public class ActionBase
    {
        /// <summary>
        /// 信息事件
        /// </summary>
        public static Action<MsgType, string> DisplayMsg { get; set; }
        /// <summary>
        /// 显示错误信息
        /// </summary>
        protected void DisplayException(Exception ex)
        {
            // With no handler assigned, the exception is not reported anywhere.
            if (DisplayMsg != null)
            {
                DisplayMsg(MsgType.Error, ex.ToString());
            }
        }
    }
}
