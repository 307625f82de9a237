/*
 * PetaPoco mappings for member queries. Member reads a member's type, card, number, points and
 * balance from t_hq_m_member, and ticketCount is filled only from query results. MemberAmount,
 * MemberDeposit and MemberPoint map rows of the pay, deposit and point flow tables keyed by
 * int_flowID, and MemberCoupon maps rows of TT keyed by Row. Each Column attribute names the
 * stored column a property reads, so property names and stored names differ. Many amounts and
 * dates are typed as string, so callers get text and must parse it before doing arithmetic or
 * comparing dates.
 */
using PetaPoco.Framework.Data.PetaPoco;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 会员基本信息
    /// </summary>
    [TableName("t_hq_m_member")]
    [PrimaryKey("vch_memberno")]
    public class Member
    {
        /// <summary>
        /// 会员类型
        /// </summary>
        [Column("vch_typename")]
        public string memberType
        {
            get;
            set;
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        [Column("vch_cardno")]
        public string memberCrad
        {
            get;
            set;
        }

        /// <summary>
        /// 会员编号
        /// </summary>
        [Column("vch_memberno")] 
        public string memberNo
        {
            get;
            set;
        }

        /// <summary>
        /// 会员的积分
        /// </summary>
        [Column("num_point")]
        public decimal point
        {
            // Typed decimal, unlike the string amounts in the flow classes below, so it can be
            // used directly in arithmetic.
            get;
            set;
        }

        /// <summary>
        /// 会员的余额金额
        /// </summary>
        [Column("vch_amount")]
        public decimal money
        {
            // Reads vch_amount as a decimal, while MemberBalancecs.Amount reads a column of the
            // same name as a string.
            get;
            set;
        }

        /// <summary>
        /// 电子券的数量
        /// </summary>
        [ResultColumn]
        public int ticketCount
        {
            // Has no column name and is never written back. It is set only when a query returns a
            // column named ticketCount, and otherwise keeps its default of 0.
            get;
            set;
        }
    }

    /// <summary>
    /// 会员余额变化信息，用于查询
    /// </summary>
    [TableName("t_hq_m_pay")]
    [PrimaryKey("int_flowID")]
    public class MemberAmount
    {
        /// <summary>
        /// 操作名称
        /// </summary>
        [Column("typename")]
        public string des
        {
            get;
            set;
        }

        /// <summary>
        /// 余额变化量
        /// </summary>
        [Column("num_realamount")]
        public string money
        {
            // String rather than decimal, so parse it before summing. The same column name
            // num_realamount also appears in MemberDeposit and MemberDepositLog.
            get;
            set;
        }

        /// <summary>
        /// 变化时间
        /// </summary>
        [Column("dt_operdate")]
        public string date
        {
            // The operation time arrives as text, so any date logic must parse it first.
            get;
            set;
        }
    }

    /// <summary>
    /// 会员电子券信息列表
    /// </summary>
    [TableName("TT")]
    [PrimaryKey("Row")]
    public class MemberCoupon
    {
        /// <summary>
        /// 电子券的编号
        /// </summary>
        [Column("no")]
        public string no
        {
            // Every coupon Column name matches its property name exactly, so these attributes only
            // fix the mapping in place.
            get;
            set;
        }

        /// <summary>
        /// 电子券抬头
        /// </summary>
        [Column("title")]
        public string title
        {
            get;
            set;
        }

        /// <summary>
        /// 电子券说明
        /// </summary>
        [Column("useDes")]
        public string useDes
        {
            get;
            set;
        }

        /// <summary>
        /// 电子券的有效期
        /// </summary>
        [Column("date")]
        public string date
        {
            get;
            set;
        }

        /// <summary>
        /// 电子券的金额
        /// </summary>
        [Column("money")]
        public string money
        {
            get;
            set;
        }

        /// <summary>
        /// 电子券可用的菜品
        /// </summary>
        [Column("scopeInfo")]
        public string scopeInfo 
        {
            get;
            set;
        }

        /// <summary>
        /// 是否全用券, 0否, 1是
        /// </summary>
        [Column("isGeneral")]
        public string isGeneral 
        {
            // The flag is text, so test it against "1" rather than treating it as a number or a
            // bool.
            get;
            set;
        }
    }

    /// <summary>
    /// 会员储值变化信息，用于查询
    /// </summary>
    [TableName("t_hq_m_deposit")]
    [PrimaryKey("int_flowID")]
    public class MemberDeposit
    {
        /// <summary>
        /// 实际充值金额
        /// </summary>
        [Column("num_realamount")]
        public string recharge
        {
            // The recharge (num_realamount) and the bonus (give_amount) come from separate
            // columns, and both arrive as strings.
            get;
            set;
        }

        /// <summary>
        /// 赠送的储值
        /// </summary>
        [Column("give_amount")]
        public string presented
        {
            get;
            set;
        }

        /// <summary>
        /// 变化时间
        /// </summary>
        [Column("dt_operdate")]
        public string date
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 会员积分兑换信息，用于查询
    /// </summary>
    [TableName("t_hq_m_point")]
    [PrimaryKey("int_flowID")]
    public class MemberPoint
    {
        /// <summary>
        /// 兑换的内容
        /// </summary>
        [Column("TypeName")]
        public string des
        {
            // TypeName, Operdate and Point are the same column names that PointInfo maps on
            // t_hq_m_point. Here, though, Operdate is a string and Point is a decimal, which is
            // the reverse of PointInfo.
            get;
            set;
        }

        /// <summary>
        /// 时间
        /// </summary>
        [Column("Operdate")]
        public string date
        {
            get;
            set;
        }

        /// <summary>
        /// 兑换的积分数量
        /// </summary>
        [Column("Point")]
        public decimal point
        {
            get;
            set;
        }
    }
}
