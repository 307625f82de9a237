/*
 * Represents one member record together with working data used around it. The region mirrors
 * stored member columns through plain field-backed virtual properties. Three read-only properties,
 * StateName, m_Sex and CardType, turn the coded State, Sex and Cardflag strings into display text.
 * The auto-properties after the region hold linked objects such as the member type, the
 * current-amount snapshot and a ticket list, along with money, point and gift settings. Nothing in
 * the class keeps those extra values in step with the stored fields; callers fill and reconcile
 * them.
 */
using System;
using System.Collections.Generic;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// VipMember
    /// </summary>	
    [System.SerializableAttribute()]
    public class VipMemberModel
    {

        #region Model
        /// <summary>
        /// Every backing field in this region is a reference type or a nullable value, so a new
        /// instance has all of them null. The display helpers below each handle that null case in
        /// their own way.
        /// </summary>
        private string _memberno;
        private string _member;
        private string _typeno;
        private string _id;
        private DateTime? _birthday;
        private string _tel;
        private string _handtel;
        private string _address;
        private DateTime? _dt_limit;
        private string _state;
        private decimal? _num_limit;
        private string _cardflag;
        private string _cardno;
        private string _password;
        private string _operid;
        private DateTime? _operdate;
        private DateTime? _lastupdatetime;
        private int? _basedata;
        private DateTime? _sendtime;
        private string _sendbranchno;
        private string _upflag;
        private string _sex;
        private string _bth_flag;
        private DateTime? _build;
        private string _guestid;
        private string _liking;
        private string _memo1;
        private string _memo2;
        private string _memo3;
        private string _kind;
        private string _email;
        private string _markid;
        private string _m_multimp;
        public virtual string Memberno
        {
            set { this._memberno = value; }
            get { return this._memberno; }
        }

        public virtual string Member
        {
            set { this._member = value; }
            get { return this._member; }
        }

        public virtual string Typeno
        {
            set { this._typeno = value; }
            get { return this._typeno; }
        }
        public virtual string Id
        {
            set { this._id = value; }
            get { return this._id; }
        }

        public virtual DateTime? Birthday
        {
            set { this._birthday = value; }
            get { return this._birthday; }
        }
        public virtual string Tel
        {
            set { this._tel = value; }
            get { return this._tel; }
        }
        public virtual string Handtel
        {
            set { this._handtel = value; }
            get { return this._handtel; }
        }
        public virtual string Address
        {
            set { this._address = value; }
            get { return this._address; }
        }
        public virtual DateTime? dt_Limit
        {
            set { this._dt_limit = value; }
            get { return this._dt_limit; }
        }

        public virtual string State
        {
            set { this._state = value; }
            get { return this._state; }
        }

        /// <summary>
        /// StateName reads the virtual State property rather than _state, so a subclass override of
        /// State also changes the label. Null or empty yields "". The codes "1" to "4" map to fixed
        /// labels. Anything else, such as "5" or " 1" with a leading space, falls to the default
        /// label, because the switch compares whole strings exactly.
        /// </summary>
        public string StateName
        {
            get
            {
                // State is already a string, so ToString() returns the same text and this test
                // equals string.IsNullOrEmpty(State). The test sets what null gives: without it, a
                // null State would reach the switch's default label instead of returning "".
                if (this.State == null || this.State.ToString() == "")
                {
                    return "";
                }

                switch (this.State)
                {
                    case "1":
                        return "正常";
                    case "2":
                        return "止付";
                    case "3":
                        return "挂失";
                    case "4":
                        return "作废";
                    default:
                        return "未知";
                }
            }
        }

        /// <summary>
        /// 性别
        /// <para>
        /// 男="1"
        /// </para>
        /// <para>
        /// 女="0"
        /// </para>
        /// </summary>
        public string m_Sex
        {
            // A missing Sex is not shown as empty: null or empty returns the same label as "1".
            // Every other value, including an unexpected code such as "2" or "M", returns the
            // label documented for "0".
            get
            {
                if (this.Sex == null || this.Sex.ToString() == "")
                {
                    return "男";
                }

                switch (this.Sex)
                {
                    case "1":
                        return "男";
                    default:
                        return "女";
                }

            }
        }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string MemberType { get; set; }


        /// <summary>
        /// 金额
        /// </summary>
        public virtual decimal? num_Limit
        {
            set { this._num_limit = value; }
            get { return this._num_limit; }
        }
        public virtual string Cardflag
        {
            set { this._cardflag = value; }
            get { return this._cardflag; }
        }
        /// <summary>
        /// 卡类型
        /// <para>
        /// Y=卡已发出
        /// </para>
        /// <para>
        /// I=卡已制
        /// </para>
        /// <para>
        /// O=内卡
        /// </para>
        /// <para>
        /// N=已造未开卡
        /// </para>
        /// </summary>
        public string CardType
        {
            get
            {
                // Cardflag needs no null guard, because a switch on a null string goes to default.
                // Null, empty and unknown flags such as "X" all get the default label, and so does
                // lower-case "y", since matching is case-sensitive.
                switch (this.Cardflag)
                {
                    case "Y":
                        return "已发卡";
                    case "I":
                        return "已制卡";
                    case "O":
                        return "无卡";
                    default:
                        return "未制卡";
                }
            }
        }

        public virtual string Cardno
        {
            set { this._cardno = value; }
            get { return this._cardno; }
        }
        public virtual string Password
        {
            set { this._password = value; }
            get { return this._password; }
        }
        public virtual string OperID
        {
            set { this._operid = value; }
            get { return this._operid; }
        }
        public virtual DateTime? Operdate
        {
            set { this._operdate = value; }
            get { return this._operdate; }
        }
        public virtual DateTime? Lastupdatetime
        {
            set { this._lastupdatetime = value; }
            get { return this._lastupdatetime; }
        }
        public virtual int? Basedata
        {
            set { this._basedata = value; }
            get { return this._basedata; }
        }
        public virtual DateTime? Sendtime
        {
            set { this._sendtime = value; }
            get { return this._sendtime; }
        }
        public virtual string SendBranchno
        {
            set { this._sendbranchno = value; }
            get { return this._sendbranchno; }
        }

        /// <summary>
        /// SendBranchName is a plain auto-property that nothing here derives from SendBranchno. The
        /// two stay consistent only if the caller sets both.
        /// </summary>
        public string SendBranchName { get; set; }

        public virtual string Upflag
        {
            set { this._upflag = value; }
            get { return this._upflag; }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public virtual string Sex
        {
            set { this._sex = value; }
            get { return this._sex; }
        }
        public virtual string BthFlag
        {
            set { this._bth_flag = value; }
            get { return this._bth_flag; }
        }
        public virtual DateTime? Build
        {
            set { this._build = value; }
            get { return this._build; }
        }
        public virtual string Guestid
        {
            set { this._guestid = value; }
            get { return this._guestid; }
        }
        public virtual string Liking
        {
            set { this._liking = value; }
            get { return this._liking; }
        }
        public virtual string Memo1
        {
            set { this._memo1 = value; }
            get { return this._memo1; }
        }
        public virtual string Memo2
        {
            set { this._memo2 = value; }
            get { return this._memo2; }
        }
        public virtual string Memo3
        {
            set { this._memo3 = value; }
            get { return this._memo3; }
        }
        public virtual string Kind
        {
            set { this._kind = value; }
            get { return this._kind; }
        }
        public virtual string Email
        {
            set { this._email = value; }
            get { return this._email; }
        }
        public virtual string MarkId
        {
            set { this._markid = value; }
            get { return this._markid; }
        }
        public virtual string multiMP
        {
            set { this._m_multimp = value; }
            get { return this._m_multimp; }
        }

        #endregion

        //辅助字段

        public List<VipDishTicketModel> DishTickets { get; set; }
        public string IsNew { get; set; }
        /// <summary>
        /// MType and MCurAmount default to null and nothing in this class fills them. Code that
        /// reads MType.Discount or MCurAmount.Amount needs a null check first.
        /// </summary>
        public VipMemberTypeModel MType { get; set; }
        public VipMemberCuramountModel MCurAmount { get; set; }
        /// <summary>
        /// These auxiliary amounts are non-nullable decimals, so an unset value reads as 0 rather
        /// than null. This differs from num_Limit and from the snapshot values on MCurAmount.
        /// </summary>
        public decimal PayAmount { get; set; }
        /// <summary>
        /// Mcount and Point here are stored separately from the nullable MCurAmount.Mcount and
        /// MCurAmount.Point. Setting one pair does not update the other.
        /// </summary>
        public decimal Mcount { get; set; }

        public decimal Point { get; set; }
        public decimal Num_Amount { get; set; }
        /// <summary>
        /// 挂账金额
        /// </summary>
        public decimal Hungamount { get; set; }

        public string Vch_Amount { get; set; }

        /// <summary>
        /// RealAmount is a decimal here, while Vch_RealAmount and
        /// VipMemberCuramountModel.RealAmount are strings. Neither class converts between them, so
        /// a caller that sets 12.5m here must also write "12.5" wherever the text form is used.
        /// </summary>
        public decimal RealAmount { get; set; }

        public string Vch_RealAmount { get; set; }

        /// <summary>
        /// 会员卡充值金额
        /// </summary>
        public decimal ReallyMoney { get; set; }

        /// <summary>
        /// 会员卡赠送金额
        /// </summary>
        public decimal CZMoney { get; set; }

        public bool IsCardNoShow { get; set; }

        public string OpertorName { get; set; }

        //标记直接查卡使用
        public bool IsTrueUse { get; set; }

        /// <summary>
        /// Branch_NumLimit is independent of num_Limit. This one is a non-nullable decimal that
        /// reads 0 when unset, the other is nullable, and neither is copied into the other here.
        /// </summary>
        public decimal Branch_NumLimit { set; get; }

        /// <summary>
        /// 电脑码
        /// </summary>
        public virtual string Computer { get; set; }

        /// <summary>
        /// 会员折扣档案
        /// </summary>
        public virtual string VipMemberDiscountProjectNo { get; set; }


        /// <summary>
        /// 固定金额
        /// </summary>
        public bool IsOpenZSMoney { get; set; }

        /// <summary>
        /// 赠送金额固定类型
        /// </summary>
        public string ZSMoneyType { get; set; }

        /// <summary>
        /// 赠送金额固定数量
        /// </summary>
        public decimal ZSMoney { get; set; }
        /// <summary>
        /// 固定积分
        /// </summary>
        public bool IsOpenZSPoint { get; set; }

        /// <summary>
        /// 赠送积分固定类型
        /// </summary>
        public string ZSPointType { get; set; }

        /// <summary>
        /// 赠送积分固定数量
        /// </summary>
        public decimal ZSPoint { get; set; }

        /// <summary>
        /// 生日特殊计算模式
        /// </summary>
        public string SpecCalc { get; set; }
        /// <summary>
        /// 当天不计算天数
        /// </summary>
        public int? INT_CALC_TIME { get; set; }

    }
}
