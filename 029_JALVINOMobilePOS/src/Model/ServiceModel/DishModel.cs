using System;
using System.Collections.Generic;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 单品实体
    /// </summary>
    [Serializable]
    public class DishModel
    {
        /// <summary>
        /// Starts as an empty string, so VchSpec never returns null even before it is set.
        /// </summary>
        private string _vchSpec = "";

        /// <summary>
        /// 菜品编号
        /// </summary>
        public virtual string ChDishno { get; set; }

        /// <summary>
        /// 副编号
        /// </summary>
        public virtual string VchSubno { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public virtual string VchDishname { get; set; }

        /// <summary>
        /// 名称简码
        /// </summary>
        public virtual string VchSpell { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public virtual string VchEnglish { get; set; }

        /// <summary>
        /// 菜品系列
        /// </summary>
        public virtual string ChSeriesno { get; set; }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public virtual string ChTypeno { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public virtual string ChUnitno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public virtual string VchSpec
        {
            // Null and empty both read back as string.Empty, so callers can concatenate or compare
            // without a null check.
            get
            {
                return string.IsNullOrEmpty(_vchSpec) ? string.Empty : _vchSpec;
            }
            set { _vchSpec = value; }
        }

        /// <summary>
        /// 普通价x
        /// </summary>
        public virtual decimal NumPrice1 { get; set; }

        /// <summary>
        /// 特价
        /// </summary>
        public virtual decimal NumMPrice1 { get; set; }

        /// <summary>
        /// 沽清标记（Y=沽清）
        /// </summary>
        public virtual string ChStopflag { get; set; }

        /// <summary>
        /// 是否套菜
        /// </summary>
        public virtual string ChSuitflag { get; set; }

        /// <summary>
        /// 是否是时价
        /// </summary>
        public virtual string ChCurflag { get; set; }

        /// <summary>
        /// 是否允许打折
        /// </summary>
        public virtual string ChDiscount { get; set; }

        /// <summary>
        /// 是否禁止退菜
        /// </summary>
        public virtual string ChDownflag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string VchExplain { get; set; }
        
        /// <summary>
        /// 不允许总部同步
        /// </summary>
        public virtual string ChHqflag { get; set; }

        /// <summary>
        /// 增值
        /// </summary>
        public virtual string ChDishflag { get; set; }

        /// <summary>
        /// 增值类型
        /// </summary>
        public virtual string ChDishtype { get; set; }

        /// <summary>
        /// 增值比率
        /// </summary>
        public virtual decimal? NumDishDeduct { get; set; }

        /// <summary>
        /// 金额增值
        /// </summary>
        public virtual decimal? IntDishDeduct { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public virtual DateTime? DtBuild { get; set; }

        /// <summary>
        /// 是否振兴
        /// </summary>
        public virtual string ChOften { get; set; }

        /// <summary>
        /// 积分比例
        /// </summary>
        public virtual decimal? NumDishPoint { get; set; }

        /// <summary>
        /// DCBCODE
        /// </summary>
        public virtual string VchDcbCode { get; set; }

        /// <summary>
        /// 是否是自定义菜(Y/S)
        /// </summary>
        public virtual string ChItemflag { get; set; }

        /// <summary>
        /// 作法组编号
        /// </summary>
        public virtual string ChMaterialno { get; set; }

        /// <summary>
        /// 是否允许做半份(N不允许，Y允许)
        /// </summary>
        public virtual string ChHalfflag { get; set; }

        /// <summary>
        /// 外卖价
        /// </summary>
        public virtual decimal NumOutprice { get; set; }

        /// <summary>
        /// 是否电子秤称重(N不称重，Y称重)
        /// </summary>
        public virtual string ChElectscale { get; set; }

        /// <summary>
        /// 是否积分(N不积分，Y积分)
        /// </summary>
        public virtual string ChDownpoint { get; set; }

        /// <summary>
        /// 上架的标识 ("00:下架","05：上架")
        /// </summary>
        public virtual string ShelfState { get; set; }

        /// <summary>
        /// This is not virtual and has no Ch* source column, so it holds UI selection state only.
        /// </summary>
        private bool _selected = false;

        /// <summary>
        /// 是否被选择
        /// </summary>
        public bool Selected { get { return _selected; } set { _selected = value; } }

        /// <summary>
        /// 菜品单位
        /// </summary>
        public virtual DishUnitModel Unit { get; set; }

        //数组类型的属性是不能实现绑定的，所以这里定义一个Unit，再去从数据源取单位名称
        public virtual string UnitName
        {
            // Returns an empty string when no Unit is attached. The setter is a no-op so grid
            // binding can write without error.
            get { return Unit != null ? Unit.UnitName : ""; }
            set { }
        }

        /// <summary>
        /// 允许允许打折
        /// </summary>
        public virtual bool DiscountStatus
        {
            // Only an exact, case-sensitive "Y" counts as true. "y", " Y", null and "N" all read
            // as false.
            get { return "Y".Equals(ChDiscount); }
            // The empty setter lets data binding assign a value. That value is discarded and the
            // flag is still derived from ChDiscount.
            set { }
        }

        /// <summary>
        /// 自定义菜
        /// </summary>
        public virtual bool ItemStatus
        {
            get { return "Y".Equals(ChItemflag); }
            set { }
        }

        /// <summary>
        /// 套餐
        /// </summary>
        public virtual bool SuitStatus
        {
            get { return "Y".Equals(ChSuitflag); }
            set { }
        }

        /// <summary>
        /// 时价菜
        /// </summary>
        public virtual bool CurfStatus
        {
            get { return "Y".Equals(ChCurflag); }
            set { }
        }

        /// <summary>
        /// 半份菜
        /// </summary>
        public virtual bool HalfStatus
        {
            get { return "Y".Equals(ChHalfflag); }
            set { }
        }

        /// <summary>
        /// 称重菜
        /// </summary>
        public virtual bool ElectStatus
        {
            get { return "Y".Equals(ChElectscale); }
            set { }
        }

        /// <summary>
        /// 沽清菜
        /// </summary>
        public virtual bool StopStatus
        {
            get { return "Y".Equals(ChStopflag); }
            set { }
        }

        /// <summary>
        /// 增值菜
        /// </summary>
        public virtual bool DishStatus
        {
            get { return "Y".Equals(ChDishflag); }
            set { }
        }

        /// <summary>
        /// 禁止退菜
        /// </summary>
        public virtual bool DownStatus
        {
            get { return "Y".Equals(ChDownflag); }
            set { }
        }
        /// <summary>
        /// 增值类型
        /// </summary>
        public virtual string DishTypeText
        {
            get
            {
                // "1" maps to by rate and "2" maps to by amount. Any other code, including null,
                // gives an empty string.
                if ("1".Equals(ChDishtype))
                {
                    return "按比率";
                }
                if ("2".Equals(ChDishtype))
                {
                    return "按金额";
                }
                return "";
            }
            set { }
        }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public IList<DishSpecModel> DishSpecs { get; set; }

        /// <summary>
        /// 菜品系列
        /// </summary>
        public DishSeriesModel SeriesModel { get; set; }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public DishSeriesModel TypeModel { get; set; }

        /// <summary>
        /// 菜品系列
        /// </summary>
        public virtual string ChSeriesName
        {
            get { return SeriesModel != null ? SeriesModel.VchSeriesname : ""; }
            set { }
        }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public virtual string ChTypeName
        {
            // This reads VchSeriesname because TypeModel reuses the DishSeriesModel type for
            // categories.
            get { return TypeModel != null ? TypeModel.VchSeriesname : ""; }
            set { }
        }
        /// <summary>
        /// 券号
        /// </summary>
        public string DishCardNo { get; set; }

        /// <summary>
        /// 规格默认倍率
        /// </summary>
        public virtual long? IntSpecRate { get; set; }

        /// <summary>
        /// 清账菜品数量
        /// </summary>
        public virtual decimal CheckNum { get; set; }

        /// <summary>
        /// 菜品名称和规格名
        /// </summary>
        public virtual string DishNameAndSpec
        {
            get 
            {
                // Example: name "Fish " with spec "Large" gives "Fish(Large)". With no spec it
                // gives just "Fish".
                var result = "";
                if (!string.IsNullOrWhiteSpace(VchDishname))
                {
                    result += VchDishname.Trim();
                }
                // A whitespace-only spec adds no brackets. Without a name the result can be just
                // "(Large)".
                if (!string.IsNullOrWhiteSpace(VchSpec))
                {
                    result = result + "(" + VchSpec.Trim() + ")";
                }
                return result;
            }
        }

        /// <summary>
        /// 菜品Code和规格名
        /// </summary>
        public virtual string dishNoAndSpec
        {
            get
            {
                // Example: dish number "001" with spec "Large" gives "001(Large)". This mirrors
                // DishNameAndSpec.
                var result = "";
                if (!string.IsNullOrWhiteSpace(ChDishno))
                {
                    result += ChDishno.Trim();
                }
                if (!string.IsNullOrWhiteSpace(VchSpec))
                {
                    result = result + "(" + VchSpec.Trim() + ")";
                }
                return result;
            }
        }
    }
}
