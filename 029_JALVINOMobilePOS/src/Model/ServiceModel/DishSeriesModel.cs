using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 菜品系列及类别Model
    /// </summary>
    [Serializable]
    public class DishSeriesModel
    {
        /// <summary>
        /// TokenFlag defaults to "N" so a newly built series is not treated as a market-price board
        /// item.
        /// </summary>
        public DishSeriesModel()
        {
            TokenFlag = "N";
        }

        /// <summary>
        /// 菜品系列编号
        /// </summary>
        public virtual string ChSeriesno { get; set; }

        /// <summary>
        /// 菜品系列名称
        /// </summary>
        public virtual string VchSeriesname { get; set; }

        /// <summary>
        /// 父类编号
        /// </summary>
        public virtual string ParentNo { get; set; }

        /// <summary>
        /// Y/ N  系列/类别 是否赠菜
        /// </summary>
        public virtual string ChGiftflag { get; set; }

        /// <summary>
        /// 赠菜单位
        /// </summary>
        public virtual decimal? NumGiftunit { get; set; }

        /// <summary>
        /// 赠菜数量
        /// </summary>
        public virtual decimal? NumGiftamount { get; set; }

        /// <summary>
        /// 标签打印
        /// </summary>
        public virtual string LablePrint { get; set; }

        /// <summary>
        /// 时价牌菜品
        /// </summary>
        public virtual string TokenFlag { get; set; }

        /// <summary>
        /// 图片名称
        /// </summary>
        public virtual string VchPicname { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public virtual string ChOrder { get; set; }
        /// <summary>
        /// 积分比例
        /// </summary>
        public virtual decimal? PointExchangeRate { get; set; }

        /// <summary>
        /// 是否选择
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// 是否允许点券点菜，N 为不允许
        /// </summary>
        public virtual string DzqFlag { get; set; }
    }
}
