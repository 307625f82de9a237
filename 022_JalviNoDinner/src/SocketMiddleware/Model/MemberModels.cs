/*
 * Declares the row and parameter types carried by the member socket calls. MemberInfo is the full
 * member row returned by both GetMember overloads. MemberInfoMini repeats its number and money
 * fields for GetMemberMini, and LoginViewModel is the input to LoginRegist and Regist. Only
 * MemberInfo, MemberInfoMini, LoginViewModel, DishTyoeCalc, Privilege, VipTypeInfo and
 * t_m_type_point_change declare properties, so any column not listed here is not mapped onto these
 * objects.
 */
namespace JalviNo.Dinner.SocketMiddleware.Model
{
    // 会员服务（026）的数据行：只列出代码读写的列
    public class MemberInfo
    {
        public string memberNo { get; set; }
        public string typeno { get; set; }
        public string PCode { get; set; }
        public string isgzmember { get; set; }
        public string IsTempMember { get; set; }
        public string ch_favourable { get; set; }
        public string ch_attribute { get; set; }
        public string vch_openid { get; set; }
        /// <summary>
        /// Money is carried twice: as strings (money, vch_realamount) and as decimals (amount,
        /// realamount). MemberInfoMini has the same four, so code that fills one form does not fill
        /// the other.
        /// </summary>
        public string money { get; set; }
        public decimal amount { get; set; }
        public string vch_realamount { get; set; }
        public decimal realamount { get; set; }
        public string pointRule { get; set; }
        public string ch_area_flag { get; set; }
        public string ch_calc_type { get; set; }
        public decimal num_amount { get; set; }
        public int int_calc_time { get; set; }
        public int int_calc { get; set; }
        public string ch_spec_calc { get; set; }
        public string ch_int_calc { get; set; }
    }

    public class MemberInfoMini
    {
        /// <summary>
        /// The member number is spelled memberno here but memberNo in MemberInfo.
        /// </summary>
        public string memberno { get; set; }
        public string money { get; set; }
        public decimal amount { get; set; }
        public string vch_realamount { get; set; }
        public decimal realamount { get; set; }
    }

    public class LoginViewModel
    {
        public string SXId { get; set; }
        public string PhoneNo { get; set; }
        public string OpenId { get; set; }
        public string BranchNo { get; set; }
        public bool IsForce { get; set; }
        public string OperType { get; set; }
        public string Birthday { get; set; }
        public string NickName { get; set; }
        public string Sex { get; set; }
        public string EmpNo { get; set; }
        public string OldMmberNo { get; set; }
    }

    public class ClientHQConfigModel
    {
    }

    public class CommissionSituation
    {
    }

    public class ConsumptionMemberInfo
    {
    }

    public class DepositPay
    {
    }

    public class DishFavTicket
    {
    }

    public class DishTyoeCalc
    {
        public string ch_type { get; set; }
        public decimal num_amount { get; set; }
        public decimal num_calc { get; set; }
    }

    public class FavTicketDefine
    {
    }

    public class MPlusType
    {
    }

    public class MemberDepositPresent
    {
    }

    public class Point
    {
    }

    public class Privilege
    {
        public string dt_limit { get; set; }
    }

    public class Ticket
    {
    }

    public class TicketAll
    {
    }

    public class TicketTypeSetting
    {
    }

    public class VipTypeInfo
    {
        public string ch_typeno { get; set; }
    }

    public class m_drink
    {
    }

    public class t_m_type_point_change
    {
        public decimal num_amt { get; set; }
        public decimal num_point { get; set; }
    }
}
