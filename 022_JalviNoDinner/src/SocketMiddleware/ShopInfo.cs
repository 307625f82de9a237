/*
 * Plain data classes with no behavior. ShopInfo holds one shop's record: identifiers, contact
 * details, dates, flags and user counts. EvmetorMember holds a login together with a token and a
 * refresh token.
 */
using System;

namespace JalviNo.Dinner.SocketMiddleware
{
    /// <summary>
    /// The date fields and pay_amt are nullable, so a record can leave them unset and readers must
    /// check HasValue. The bool and int fields fall back to false and 0 when never assigned.
    /// </summary>
    public class ShopInfo
    {
        public int Id { get; set; }
        public string dogno { get; set; }
        public string product { get; set; }
        public string shopid { get; set; }
        public string cust_no { get; set; }
        public string wx_id { get; set; }
        public DateTime? oper_date { get; set; }
        public DateTime? stat_date { get; set; }
        public DateTime? end_date { get; set; }
        public string shopname { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public string contacts { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
        public string memo { get; set; }
        public string LogoPic { get; set; }
        public string randomcode { get; set; }
        public string prikey { get; set; }
        public string pubkey { get; set; }
        public string modn { get; set; }
        public string tel { get; set; }
        public bool ispay { get; set; }
        public decimal? pay_amt { get; set; }
        public string sale_no { get; set; }
        public bool isnotmp { get; set; }
        public bool is_open_bosshelper { get; set; }
        public bool isonlymember { get; set; }
        public string vip_notice { get; set; }
        public DateTime? ref_date { get; set; }
        public string user_source { get; set; }
        public int new_user { get; set; }
        public int cancel_user { get; set; }
        public int cumulate_user { get; set; }
        public string dish_style { get; set; }
        public string transfer_mode { get; set; }
        public bool open_employee_management { get; set; }
    }

    /// <summary>
    /// Remember is an int rather than a bool, and operdate is nullable, so it may be unset. Token
    /// and RefreshToken are plain strings, and no expiry is stored alongside them.
    /// </summary>
    public class EvmetorMember
    {
        /// <summary>用户名</summary>
        public string UserName { get; set; }
        /// <summary>密码</summary>
        public string PassWord { get; set; }
        /// <summary>手机号码</summary>
        public string PhoneNo { get; set; }
        /// <summary>邮箱地址</summary>
        public string Email { get; set; }
        /// <summary>门店ID</summary>
        public string Shopid { get; set; }
        /// <summary>是否记住密码</summary>
        public int Remember { get; set; }
        /// <summary>上次登录时间</summary>
        public DateTime? operdate { get; set; }
        /// <summary>令牌</summary>
        public string Token { get; set; }
        /// <summary>刷新令牌</summary>
        public string RefreshToken { get; set; }

    }
    
}
