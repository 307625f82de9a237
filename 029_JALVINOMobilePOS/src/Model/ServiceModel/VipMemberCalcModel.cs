/*
 * Holds one set of member-type calculation settings as plain data. It has a type key and area
 * flag, then birthday, day, week, time-of-day and date-range rules, each given as a string flag
 * with integer or date values beside it. It has no behaviour: every property just reads or writes
 * its own private field, so whatever applies these settings works only with what callers put here.
 */
using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// VipMemberCalc
    /// </summary>
    [Serializable]
    public class VipMemberCalcModel
    {
        #region Model
        /// <summary>
        /// The class is marked Serializable, so the formatter-based serializers write these private
        /// fields by name. Renaming or retyping a field changes the serialized shape and can break
        /// reading data written earlier.
        /// </summary>
        private string _typeno;
        private string _areaflag;
        private string _calcbth;
        /// <summary>
        /// Each *Mul value and the day, week and counter values are int?, so an unset value reads
        /// as null, not 0. Lifted arithmetic carries the null through: CalcDayMul * 3 is null when
        /// CalcDayMul is unset, so readers need an explicit fallback.
        /// </summary>
        private int? _calcbthdaymul;
        private string _calcbthmoth;
        private int? _calcbthmonmul;
        private string _calcdayflag;
        private int? _calcday;
        private int? _calcdaymul;
        private string _calcweekflag;
        private int? _calcweek;
        private int? _calcweekmul;
        /// <summary>
        /// Amount is a decimal, so money stays exact in base ten: 0.1m + 0.2m is exactly 0.3m,
        /// which double does not give.
        /// </summary>
        private decimal? _amount;
        private int? _int_calc;
        private int? _int_calc_time;
        private string _speccalc;
        private DateTime? _lastupdatetime;
        private string _timeflag;
        private DateTime? _timebegin;
        private DateTime? _timeend;
        private int? _timesectionmul;
        private string _dayflag;
        private DateTime? _daybegin;
        private DateTime? _dayend;
        private int? _datesectionmul;

        /// <summary>
        /// All properties are virtual, so a subclass can override an accessor. Code that sets a
        /// value through a derived instance may then not reach the private field directly.
        /// </summary>
        public virtual string Typeno
        {
            set { _typeno = value; }
            get { return _typeno; }
        }
        public virtual string AreaFlag
        {
            set { _areaflag = value; }
            get { return _areaflag; }
        }
        public virtual string CalcBth
        {
            set { _calcbth = value; }
            get { return _calcbth; }
        }
        public virtual int? CalcBthdayMul
        {
            set { _calcbthdaymul = value; }
            get { return _calcbthdaymul; }
        }
        public virtual string CalcBthMoth
        {
            set { _calcbthmoth = value; }
            get { return _calcbthmoth; }
        }
        public virtual int? CalcBthmonMul
        {
            set { _calcbthmonmul = value; }
            get { return _calcbthmonmul; }
        }
        public virtual string CalcDayflag
        {
            set { _calcdayflag = value; }
            get { return _calcdayflag; }
        }
        public virtual int? CalcDay
        {
            set { _calcday = value; }
            get { return _calcday; }
        }
        public virtual int? CalcDayMul
        {
            set { _calcdaymul = value; }
            get { return _calcdaymul; }
        }
        public virtual string CalcWeekflag
        {
            set { _calcweekflag = value; }
            get { return _calcweekflag; }
        }
        public virtual int? CalcWeek
        {
            set { _calcweek = value; }
            get { return _calcweek; }
        }
        public virtual int? CalcWeekMul
        {
            set { _calcweekmul = value; }
            get { return _calcweekmul; }
        }
        public virtual decimal? Amount
        {
            set { _amount = value; }
            get { return _amount; }
        }
        public virtual int? INT_CALC
        {
            set { _int_calc = value; }
            get { return _int_calc; }
        }
        public virtual int? INT_CALC_TIME
        {
            set { _int_calc_time = value; }
            get { return _int_calc_time; }
        }
        public virtual string SpecCalc
        {
            set { _speccalc = value; }
            get { return _speccalc; }
        }
        public virtual DateTime? Lastupdatetime
        {
            set { _lastupdatetime = value; }
            get { return _lastupdatetime; }
        }
        public virtual string Timeflag
        {
            set { _timeflag = value; }
            get { return _timeflag; }
        }
        public virtual DateTime? TimeBegin
        {
            set { _timebegin = value; }
            get { return _timebegin; }
        }
        public virtual DateTime? TimeEnd
        {
            set { _timeend = value; }
            get { return _timeend; }
        }
        public virtual int? TimeSectionMul
        {
            set { _timesectionmul = value; }
            get { return _timesectionmul; }
        }
        public virtual string Dayflag
        {
            set { _dayflag = value; }
            get { return _dayflag; }
        }
        public virtual DateTime? DayBegin
        {
            set { _daybegin = value; }
            get { return _daybegin; }
        }
        public virtual DateTime? DayEnd
        {
            set { _dayend = value; }
            get { return _dayend; }
        }
        public virtual int? DateSectionMul
        {
            set { _datesectionmul = value; }
            get { return _datesectionmul; }
        }
        #endregion
    }
}
