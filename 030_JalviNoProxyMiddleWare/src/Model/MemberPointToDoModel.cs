using System;

namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// point is a string, so sums or comparisons require parsing; empty or non-numeric values must
    /// be handled by the caller.
    /// </summary>
    public class MemberPointToDoModel
    {
        /// <summary>
        /// 赠送描述
        /// </summary>
        public string des { set; get; }
        /// <summary>
        /// 赠送日期
        /// </summary>
        public DateTime date { set; get; }
        /// <summary>
        /// 积分
        /// </summary>
        public string point { set; get; }
    }
}
