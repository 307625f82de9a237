/*
 * Plain record of a dish warning: shop, branch, dish and spec codes, a time window and a state
 * string.
 */
using System;

namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// 沽清档
    /// </summary>
    public class DishWarnModel
    {
        public string shopid { set; get; }
        public string branch_no { set; get; }
        public string dishno { set; get; }
        public string spec { set; get; }
        /// <summary>
        /// Left unset, this reads as DateTime.MinValue.
        /// </summary>
        public DateTime warn_begin { set; get; }
        public DateTime warn_end { set; get; }
        public string state { set; get; }
    }
}
