/*
 * Member account operations sit behind a lazily created shared MemberModel, which forwards each
 * call to MemberRepository. The repository uses the SingleRepository base for the lookup by
 * OpenId, the phone existence tests and the update. It uses a raw query against cm_members for the
 * point balance. ExistsMemberPhone and ExistsMember run the same Phone test, so both answer
 * whether a phone number is registered.
 */
using System;
using System.Linq;
using System.Data;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 会员表业务逻辑(单例模式)
    /// </summary>
    public class MemberModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance uses it for all member
        /// calls.
        /// </summary>
        private readonly Repositories.MemberRepository _MemberRepository = new Repositories.MemberRepository();

        #region 单例
        
        public MemberModel()
        {
        }

        /// <summary>
        /// volatile makes the completed instance visible to threads that check the field before
        /// locking.
        /// </summary>
        private static volatile MemberModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberModel GetInstance
        {
            get
            {
                // Double check around the lock so the shared instance is created only once under
                // concurrent first calls.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑



        #region 根据openId查询微信账号

        /// <summary>
        /// 根据openId查询微信账号
        /// </summary>
        /// <returns></returns>
        public Member GetActivityByName(string openId)
        {
            // The openId argument is passed unchanged to the repository's GetMemberByUnionId, and
            // its result is returned as is.
            return _MemberRepository.GetMemberByUnionId(openId);
        }

        #endregion

        #region 获取User余额

        /// <summary>
        /// 获取会员优惠券（包含账户）张数
        /// </summary>
        /// <param name="MemberNo"></param>
        /// <returns></returns>
        public int GetMember_ticketCount(string MemberNo)
        {
            return _MemberRepository.GetMember_ticketCount(MemberNo);
        }

        /// <summary>
        /// 获取会员本金与赠送金额
        /// </summary>
        /// <param name="MemberNo"></param>
        /// <returns></returns>
        public DataTable GetMemberCuramount(string MemberNo)
        {
            return _MemberRepository.GetMemberCuramount(MemberNo);
        }

        #endregion

        /// <summary>
        /// 更新会员
        /// </summary>
        public void SaveOrUpdate(Member member)
        {
            //保存或者更新用户
            _MemberRepository.SaveOrUpdate(member);
        }


        /// <summary>
        /// 判断会员手机号是否注册（手机唯一）
        /// </summary>
        /// <param name="Phone">会员手机号</param>
        /// <returns></returns>
        public bool ExistsMemberPhone(string Phone)
        {
            // Same query as ExistsMember: true when any member row has this phone.
            return _MemberRepository.ExistsMemberPhone(Phone);
        }


        /// <summary>
        /// 绑定会员手机号
        /// </summary>
        /// <param name="Phone">会员手机号</param>
        /// <returns></returns>
        public Member BindMemberTel(string openId, string Phone)
        {
            // Loads the member by openId, sets the phone and saves it. It does not check whether
            // another member already uses the phone; ExistsMemberPhone is the check for that.
            return _MemberRepository.BindMemberTel(openId, Phone);
        }


        /// <summary>
        /// 判断会员是否注册
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <returns></returns>
        public bool ExistsMember(string MemberNo)
        {
            // Passes the value to the phone test, so the argument must be a phone number.
            return _MemberRepository.ExistsMember(MemberNo);
        }

        /// <summary>
        /// 获取会员积分
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <returns></returns>
        public string GetMemberPoint(string MemberNo)
        {
            // Returns "0" instead of null or empty when the member or the point value is missing.
            return _MemberRepository.GetMemberPoint(MemberNo);
        }


        /// <summary>
        /// 会员注册
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <param name="openId">openId(此版本离未使用，目前使用phone注册)</param>
        /// <param name="resultErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool Reister(string Phone, string openId, out string resultErrorMsg)
        {
            return _MemberRepository.Reister(Phone, openId, out resultErrorMsg);
        }


        #region 根据条件查询相关的记录 Where 其中“:param”代表一个有名称的参数     

        #endregion

        #endregion

        #region 复合业务逻辑


        #endregion
    }
}

namespace PetaPoco.Infrastructure.Core.Repositories
{

    /// <summary>
    /// 操作POS数据的Member 类(单例类)
    /// </summary>
    public class MemberRepository : SingleRepository<Member>
    {

        #region 原子业务逻辑


        #region 判断会员手机号是否注册（手机唯一）
        /// <summary>
        /// 判断会员手机号是否注册（手机唯一）
        /// </summary>
        /// <param name="Phone">会员手机号</param>
        /// <returns></returns>
        public bool ExistsMemberPhone(string Phone)
        {
            // The condition is a SQL fragment with @0 bound to Phone; Exists comes from the base
            // repository.
            return Exists("Phone = @0", Phone);
        }

        #endregion


        #region 绑定会员手机号
        /// <summary>
        /// 绑定会员手机号
        /// </summary>
        /// <param name="Phone">会员手机号</param>
        /// <returns></returns>
        public Member BindMemberTel(string openId, string Phone)
        {
            // Single, Update and Exists come from the base repository. The phone is set on the
            // loaded object, and Update writes it back before that same object is returned.
            var member = Single("OpenId = @0", openId);
            member.Phone = Phone;
            Update(member);
            return member;
        }
        #endregion


        #region 判断会员是否注册
        /// <summary>
        /// 判断会员是否注册
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <returns></returns>
        public bool ExistsMember(string MemberNo)
        {
            // Tests the Phone column although the parameter is named MemberNo, so a member number
            // that is not a phone will not be found.
            return Exists("Phone = @0", MemberNo);
        }
        #endregion


        #region 获取会员积分
        /// <summary>
        /// 获取会员积分
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <returns></returns>
        public string GetMemberPoint(string MemberNo)
        {
            // Reads point from cm_members by phone with the value bound as @0. The result comes
            // back as text through Scalar.
            var sql = Sql.Builder.Append("SELECT point FROM dbo.cm_members where phone=@0", new object[] { MemberNo });
            var Point = base.Scalar(sql);
            // Both a missing member and a null or empty point give "0", so callers never get null
            // or an empty string.
            if (string.IsNullOrEmpty(Point))
            {
                return "0";
            }
            else
            {
                return Point;
            }
        }
        #endregion


        #region 会员注册
        /// <summary>
        /// 会员注册
        /// </summary>
        /// <param name="MemberNo">会员手机号</param>
        /// <param name="openId">openId(此版本离未使用，目前使用phone注册)</param>
        /// <param name="resultErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool Reister(string Phone, string openId, out string resultErrorMsg)
        {
            try
            {
                resultErrorMsg = "";
                return true;
            }
            catch (Exception ex)
            {
                resultErrorMsg = ex.Message;
                return false;
            }
        }
        #endregion


        #region 获取会员总张数

        /// <summary>
        /// 获取会员优惠券（包含账户）张数
        /// </summary>
        /// <param name="Phone"></param>
        /// <returns></returns>
        public int GetMember_ticketCount(string MemberNo)
        {
            return 0;
        }

        #endregion

        #region 获取我的金额
        /// <summary>
        /// 获取我的金额
        /// </summary>
        /// <param name="Phone"></param>
        /// <returns></returns>
        public DataTable GetMemberCuramount(string MemberNo)
        {
            return new DataTable();
        }
        #endregion

        #endregion
    }
}
