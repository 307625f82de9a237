using System.Collections.Generic;

namespace JALVINO.MobilePOS.Models
{
    /// <summary>
    /// 大类类型
    /// </summary>
    public class DishSeriesModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Choosed { get; set; }

        /// <summary>
        /// 父节点编号
        /// </summary>
        public string ParentNo { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public IList<DishSeriesModel> Children { get; set; }

        /// <summary>
        /// 用于赋值给TreeNode的Text
        /// </summary>
        public string NodeText { get { return string.IsNullOrEmpty(No) ? string.Empty : string.Format("[{0}] {1}", No, Name); } }
    }
}
