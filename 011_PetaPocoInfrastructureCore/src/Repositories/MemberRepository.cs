/*
 * Reads and updates member records keyed by WeChat openId, phone number or member number. Lookups
 * run single queries through PetaPoco Sql builders. BindMemberTel moves an openId from whatever
 * member holds it to the members with a given phone inside one transaction. Reister hands
 * registration to a stored procedure and reads its outcome from an output parameter.
 */
namespace PetaPoco.Infrastructure.Core.Repositories {
    using System;
    using PetaPoco;             // PetaPoco ORM 
    using PetaPoco.Framework.Data.PetaPoco;       // Utilities 
    using System.Collections.Generic;       // for List<T> 
    using System.Linq;
    using PetaPoco.Infrastructure.Core;
    using System.Data.SqlClient;

    public class MemberRepository : SingleRepository<Member>  {

        /// <summary>
        /// 根据微信openId查询会员信息
        /// </summary>
        public Member GetMemberByUnionId(string openId) {

            // top 1 has no ORDER BY, so if several members share the openId, which one comes back
            // is not fixed. The inner join drops members whose ch_typeno has no row in
            // t_hq_m_member_type.
            Sql sqlmember = Sql.Builder.Append("select top 1 b.vch_typename,a.vch_cardno,a.vch_memberno from t_hq_m_member as a inner join t_hq_m_member_type as b on a.ch_typeno= b.ch_typeno  where wx_openid = @0 ", openId);
            
            return Single(sqlmember);
        }

        /// <summary>
        /// 查询会员积分
        /// </summary>
        public System.Data.DataTable GetMemberCuramount(string MemberNo) {

            System.Data.DataTable dt = new System.Data.DataTable();
            Sql sql = Sql.Builder.Append("select num_point,vch_amount from t_hq_m_curamount where vch_memberno = @0", MemberNo);
            Fill(dt, sql);

            // With no curamount row the method returns null rather than an empty table, so callers
            // must check for null.
            if (dt.Rows.Count == 0)
                return null;

            return dt;
        }

        /// <summary>
        /// 查询可用优惠券数量
        /// </summary>
        public int GetMember_ticketCount(string MemberNo) {
            // Counts every ticket row for the member, with no condition on its state.
            Sql sql = Sql.Builder.Append("select COUNT(0) from t_m_member_ticket where vch_memberno = @0 ", MemberNo);

            return Convert.ToInt32(Scalar(sql));
        }

        /// <summary>
        /// 查询会员手机号是否存在
        /// </summary>
        public bool ExistsMemberPhone(string Phone) {

            Sql sql = Sql.Builder.Append("select COUNT(0) from t_hq_m_member where vch_handtel = @0 ", Phone);

            // Scalar returns the count as a string, so any value other than "0", such as "2" for a
            // shared phone, gives true.
            if (Scalar(sql).Equals("0")) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 手机号绑定绑定
        /// </summary>
        public Member BindMemberTel(string openId, string Phone) {

            using (ITransaction transaction = Db.GetTransaction()) {
                Member result = null;

                //先将该openId绑定的会员取消绑定
                Sql sql = Sql.Builder.Append("update t_hq_m_member set wx_openid = @0 where wx_openid= @1 ", string.Empty, openId);
                // Clears the openId from every member that holds it by writing an empty string, so
                // the openId ends up only on the members bound in the next step.
                Execute2(sql);

                //将openId绑定到目标会员
                Sql sqlbind = Sql.Builder.Append("update t_hq_m_member set wx_openid = @0 where vch_handtel= @1 ", openId, Phone);

                // r is the number of members updated. Every member with this phone gets the
                // openId, and 0 means no member has the phone.
                int r = Execute2(sqlbind);

                //绑定失败
                if (r.Equals(0)) {
                    // Returning here skips Complete, so the transaction is disposed without being
                    // completed and is not committed.
                    return result;
                }

                //绑定成功返回会员信息
                Sql sqlmember = Sql.Builder.Append("select top 1 b.vch_typename,a.vch_cardno,a.vch_memberno from t_hq_m_member as a inner join t_hq_m_member_type as b on a.ch_typeno= b.ch_typeno  where wx_openid = @0 and vch_handtel= @1", openId, Phone);

                result = Single(sqlmember);

                // Both updates are committed only when this point is reached, after the bind has
                // touched at least one row.
                transaction.Complete();

                return result;
            }
        }

        /// <summary>
        /// 查询会员是否存在
        /// </summary>
        public bool ExistsMember(string MemberNo) {

            Sql sql = Sql.Builder.Append("select COUNT(0) from t_hq_m_member where vch_memberno = @0 ", MemberNo);

            if (Scalar(sql).Equals("0")) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 查询会员积分
        /// </summary>
        public string GetMemberPoint(string MemberNo) {

            Sql sql = Sql.Builder.Append("select num_point from t_hq_m_curamount where vch_memberno = @0", MemberNo);
            return Scalar(sql);
        }


        /// <summary>
        /// 微信会员注册
        /// </summary>
        public bool Reister(string Phone, string openId, out string resultErrorMsg) {

            // Auto select is switched off on the shared Db and stays off after this method
            // returns.
            Db.EnableAutoSelect = false;
            // The phone number is used as member number, card number and mobile, so all three
            // share its 20-character limit.
            SqlParameter pMemberno = new SqlParameter("@vch_memberno", System.Data.SqlDbType.VarChar, 20);
            pMemberno.Direction = System.Data.ParameterDirection.Input;
            pMemberno.Value = Phone;

            SqlParameter pMembername = new SqlParameter("@vch_member", System.Data.SqlDbType.VarChar, 40);
            pMembername.Direction = System.Data.ParameterDirection.Input;
            pMembername.Value = "微会员";

            SqlParameter pMobile = new SqlParameter("@vch_handtel", System.Data.SqlDbType.VarChar, 20);
            pMobile.Direction = System.Data.ParameterDirection.Input;
            pMobile.Value = Phone;

            //状态
            SqlParameter pState = new SqlParameter("@ch_state", System.Data.SqlDbType.VarChar, 40);
            pState.Direction = System.Data.ParameterDirection.Input;
            pState.Value = "1";

            SqlParameter pCardFlag = new SqlParameter("@ch_cardflag", System.Data.SqlDbType.VarChar, 1);
            pCardFlag.Direction = System.Data.ParameterDirection.Input;
            pCardFlag.Value = "I";

            SqlParameter pCardNo = new SqlParameter("@vch_cardno", System.Data.SqlDbType.VarChar, 20);
            pCardNo.Direction = System.Data.ParameterDirection.Input;
            pCardNo.Value = Phone;

            //操作员编号
            SqlParameter pOperID = new SqlParameter("@vch_operID", System.Data.SqlDbType.VarChar, 6);
            pOperID.Direction = System.Data.ParameterDirection.Input;
            pOperID.Value = "0000";

            //微信openid
            SqlParameter pwx_openid = new SqlParameter("@wx_openid", System.Data.SqlDbType.VarChar, 50);
            pwx_openid.Direction = System.Data.ParameterDirection.Input;
            pwx_openid.Value = openId;

            SqlParameter pResParam = new SqlParameter("@errorMsg", System.Data.SqlDbType.VarChar, 50);
            pResParam.Direction = System.Data.ParameterDirection.Output;
            pResParam.Value = DBNull.Value;

            // The output keyword on @8 lets the procedure write errorMsg back, and that value is
            // read from pResParam after Execute.
            Sql sql = Sql.Builder.Append("exec [pr_wx_t_hq_m_member_Add] @0,@1,@2,@3,@4,@5,@6,@7,@8 output", pMemberno, pMembername, pMobile, pState, pCardFlag, pCardNo, pOperID, pwx_openid, pResParam);

            Db.Execute(sql);

            // If the procedure leaves errorMsg unset, it stays DBNull, whose ToString is an empty
            // string, so the method returns false with an empty message.
            resultErrorMsg = pResParam.Value.ToString();

            // Both the registered message and the already-exists message count as success, so
            // registering an existing phone returns true.
            if (resultErrorMsg.Equals("用户注册成功") || (resultErrorMsg.Equals("用户已存在"))) {
                return true;
            }

            return false;

        }
    }
} 
