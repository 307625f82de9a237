using System;

namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// 赠送金额
    /// </summary>
    public class MemberAmountToDoModel
    {
        /// <summary>
        /// 赠送描述
        /// </summary>
        public string des { set; get; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public string money { set; get; }
        /// <summary>
        /// 赠送日期
        /// </summary>
        public DateTime date { set; get; }
    }
}
