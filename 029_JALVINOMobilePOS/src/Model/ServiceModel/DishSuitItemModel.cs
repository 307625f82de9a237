namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// One choice within a set meal. ItemIndex groups the alternatives, and DishChange, SpecChange
    /// and NumChange describe the replacement dish. NumChange and PriceAdd are non-nullable here,
    /// so a missing replacement reads as zero. This differs from DishSuitSetModel, where those
    /// values are nullable. MaterialRate is an int here, whereas the spec models hold it as a
    /// nullable long.
    /// </summary>
    public class DishSuitItemModel
    {
        /// <summary>
        /// 唯一标识列
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 套餐编码
        /// </summary>
        public string SuitNo { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        public string DishNo { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string DishName { get; set; }

        /// <summary>
        /// 菜品简码
        /// </summary>
        public string Spell { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Num { get; set; }

        /// <summary>
        /// 替换菜品编码
        /// </summary>
        public string DishChange { get; set; }

        /// <summary>
        /// 替换菜品规格
        /// </summary>
        public string SpecChange { get; set; }

        /// <summary>
        /// 替换菜品数量
        /// </summary>
        public decimal NumChange { get; set; }

        /// <summary>
        /// 替换菜品Add价
        /// </summary>
        public decimal PriceAdd { get; set; }

        /// <summary>
        /// 套餐子项
        /// </summary>
        public int ItemIndex { get; set; }

        /// <summary>
        /// 套餐子项名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 是否默认
        /// </summary>
        public string IsDefault { get; set; }

        /// <summary>
        /// 副编号
        /// </summary>
        public string SubNo { get; set; }

        /// <summary>
        /// 系列编号
        /// </summary>
        public string SeriesNo { get; set; }

        /// <summary>
        /// 类别编号
        /// </summary>
        public string TypeNo { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public string UnitNo { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnglishName { get; set; }

        /// <summary>
        /// 普通价x
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 特价
        /// </summary>
        public decimal MPrice { get; set; }

        /// <summary>
        /// 沽清标记（Y=沽清）
        /// </summary>
        public string IsStoped { get; set; }

        /// <summary>
        /// 是否是时价
        /// </summary>
        public string IsRealPrice { get; set; }

        /// <summary>
        /// 是否允许打折
        /// </summary>
        public string CanDiscount { get; set; }

        /// <summary>
        /// 不允许总部同步
        /// </summary>
        public string HqFlag { get; set; }

        /// <summary>
        /// 规格倍率
        /// </summary>
        public int MaterialRate { get; set; }

        /// <summary>
        /// 外卖价
        /// </summary>
        public decimal OutPrice { get; set; }

        /// <summary>
        /// 是否电子秤称重(N不称重，Y称重)
        /// </summary>
        public virtual string Electscale { get; set; }

        /// <summary>
        /// 是否积分(N不积分，Y积分)
        /// </summary>
        public virtual string DownPoint { get; set; }

        /// <summary>
        /// 上架的标识 ("00:下架","05：上架")
        /// </summary>
        public virtual string ShelfState { get; set; }

        /// <summary>
        /// 选择标识，点击选择后状态
        /// 为true时表示已选
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
