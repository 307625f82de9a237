/*
 * Describes one member type: its key and name, pricing and discount choices, calculation and
 * cash-back settings, point thresholds and exchange values, a parallel Sn set of favourable,
 * price-kind, discount and project values, and the Count* flags. Every property just stores and
 * returns its private field, so the object carries settings for other code to apply and checks
 * nothing itself. VipMemberModel holds one of these in MType.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// VipMemberType
    /// </summary>
	[Serializable]
	public class VipMemberTypeModel
	{
		#region Model
		private string _typeno;
		private string _typename;
		private string _attribute;
		private string _favourable;
		private string _pricekind;
		/// <summary>
		/// Discount is the only non-nullable integer field here, so an unset discount reads as 0
		/// rather than null. The matching DiscountSn is int? and can be null.
		/// </summary>
		private int _discount;
		private int? _dayusednum;
		private string _projectno;
		private string _ch_calc;
		private string _calctype;
		private int? _calcunit;
		private int? _backcashrate;
		private int? _cardbaseamount;
		private string _areaflag;
		private DateTime? _lastupdatetime;
		private decimal? _levelpoint;
		private decimal? _pointminamt;
		private decimal? _pointexchange;
		private decimal? _defamt;
		private decimal? _pointchange;
		private int? _int_calc;
		/// <summary>
		/// FavourableSn, PricekindSn, DiscountSn and ProjectnoSn form a second set parallel to
		/// Favourable, Pricekind, Discount and Projectno. Nothing here links the two sets, so
		/// updating one leaves the other unchanged.
		/// </summary>
		private string _favourablesn;
		private string _pricekindsn;
		private int? _discountsn;
		private string _projectnosn;
        private string _area;
        /// <summary>
        /// The Count* flags are strings that start null. Code comparing them to a marker value has
        /// to treat null as unset rather than as a known flag.
        /// </summary>
        private string _countPresent;
        private string _countPointchange;
        private string _countPriceoff;
        private string _countDouble;
        private string _countSpecial;
        private string _countAllowance;
        private string _countFaviurable;
        public virtual string Typeno
		{
			set{ _typeno=value;}
			get{return _typeno;}
		}
        public virtual string Typename
		{
			set{ _typename=value;}
			get{return _typename;}
		}
        public virtual string Attribute
		{
			set{ _attribute=value;}
			get{return _attribute;}
		}
        public virtual string Favourable
		{
			set{ _favourable=value;}
			get{return _favourable;}
		}
        public virtual string Pricekind
		{
			set{ _pricekind=value;}
			get{return _pricekind;}
		}
        public virtual int Discount
		{
			set{ _discount=value;}
			get{return _discount;}
		}
		/// <summary>
		/// 限制每日消费次数，0为无次数限制
		/// </summary>
        public virtual int? DayUsedNum
		{
			// As an int?, the limit has a third state beside 0 and a positive count. DayUsedNum >
			// 0 is false for null, so null acts like 0 in that test. DayUsedNum == 0 is also false
			// for null, so null does not act like 0 in that one.
			set{ _dayusednum=value;}
			get{return _dayusednum;}
		}
        public virtual string Projectno
		{
			set{ _projectno=value;}
			get{return _projectno;}
		}
        public virtual string Ch_calc
		{
			set{ _ch_calc=value;}
			get{return _ch_calc;}
		}
        public virtual string CalcType
		{
			set{ _calctype=value;}
			get{return _calctype;}
		}
        public virtual int? CalcUnit
		{
			set{ _calcunit=value;}
			get{return _calcunit;}
		}
        public virtual int? BackcashRate
		{
			set{ _backcashrate=value;}
			get{return _backcashrate;}
		}
        public virtual int? CardBaseamount
		{
			set{ _cardbaseamount=value;}
			get{return _cardbaseamount;}
		}
        public virtual string AreaFlag
		{
			set{ _areaflag=value;}
			get{return _areaflag;}
		}
        public virtual DateTime? Lastupdatetime
		{
			set{ _lastupdatetime=value;}
			get{return _lastupdatetime;}
		}
        /// <summary>
        /// LevelPoint, PointMinAmt, PointExchange, Defamt and PointChange are nullable decimals.
        /// Arithmetic yields null when any operand is null: PointChange * 2 is null if PointChange
        /// is unset.
        /// </summary>
        public virtual decimal? LevelPoint
        {
            set { _levelpoint = value; }
            get { return _levelpoint; }
        }
        public virtual decimal? PointMinAmt
        {
            set { _pointminamt = value; }
            get { return _pointminamt; }
        }
        public virtual decimal? PointExchange
        {
            set { _pointexchange = value; }
            get { return _pointexchange; }
        }
        public virtual decimal? Defamt
		{
			set{ _defamt=value;}
			get{return _defamt;}
		}
        public virtual decimal? PointChange
		{
			set{ _pointchange=value;}
			get{return _pointchange;}
		}
        public virtual int? Int_calc
		{
			set{ _int_calc=value;}
			get{return _int_calc;}
		}
        public virtual string FavourableSn
		{
			set{ _favourablesn=value;}
			get{return _favourablesn;}
		}
        public virtual string PricekindSn
		{
			set{ _pricekindsn=value;}
			get{return _pricekindsn;}
		}
        public virtual int? DiscountSn
		{
			set{ _discountsn=value;}
			get{return _discountsn;}
		}
        public virtual string ProjectnoSn
		{
			set{ _projectnosn=value;}
			get{return _projectnosn;}
		}
        public virtual string Area
        {
            set { _area = value; }
            get { return _area; }
        }
        /// <summary>
        /// 积分消费记录回收积分标记
        /// </summary>
        public virtual string CountPresent
        {
            // The Count* properties list get before set, unlike the rest of the class; accessor
            // order has no effect.
            get { return _countPresent; }
            set { _countPresent = value; }
        }
        /// <summary>
        /// 积分兑换记录回收积分标记
        /// </summary>
        public virtual string CountPointchange
        {
            get { return _countPointchange; }
            set { _countPointchange = value; }
        }
        /// <summary>
        /// 积分折现记录回收积分标记
        /// </summary>
        public virtual string CountPriceoff
        {
            get { return _countPriceoff; }
            set { _countPriceoff = value; }
        }
        /// <summary>
        /// 升级记录回收积分标记
        /// </summary>
        public virtual string CountDouble
        {
            get { return _countDouble; }
            set { _countDouble = value; }
        }
        /// <summary>
        /// 特殊调整记录回收积分标记
        /// </summary>
        public virtual string CountSpecial
        {
            get { return _countSpecial; }
            set { _countSpecial = value; }
        }
        /// <summary>
        /// 卡补办记录回收积分标记
        /// </summary>
        public virtual string CountAllowance
        {
            get { return _countAllowance; }
            set { _countAllowance = value; }
        }
        /// <summary>
        /// 费折调整记录回收积分标记
        /// </summary>
        public virtual string CountFaviurable
        {
            get { return _countFaviurable; }
            set { _countFaviurable = value; }
        }
		#endregion

	}

}
