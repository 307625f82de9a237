/*
 * Serves member operations for a client app over SQL stored procedures and scalar functions called
 * through Dapper: lookup, registration and binding, recharge, point calculation and settlement,
 * and ticket issue and queries. Methods typically fill a DynamicParameters set, log an equivalent
 * EXEC text, run one call on the inherited Conn and wrap the outcome in an APIResult, turning
 * exceptions into State false. ClientContext.Current product flags and HelperMode decide extra
 * parameters, short-circuits and type-code remapping. Balances are stored encrypted and pass
 * through DESHelper. LoginRegist builds on Regist and MemberChangeBind, while RechargeOrPay and
 * GetDepositPresent read the member through GetMemberMini.
 */
using Dapper;
using Newtonsoft.Json;
using JalviNo.Dinner.SocketMiddleware;
using JalviNo.Dinner.SocketMiddleware.Interface;
using JalviNo.Dinner.SocketMiddleware.Model;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.Services;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using JalviNo.Dinner.WCT3.ClientService.Common;
using JalviNo.Dinner.WCT3.ClientService.Wx;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;



namespace JalviNo.Dinner.WCT3.ClientService.Services
{
    /// <summary>
    /// Holds no fields of its own: the state it touches is the inherited Conn and ShopId, the
    /// static ClientContext.Current settings and the MemberCacheMgr cache. The transactional
    /// methods close Conn in finally, so the next call finds it closed and either reopens it
    /// explicitly or relies on Dapper, which opens a closed connection for the length of a single
    /// command. Failures are reported as State false with Msg; a few methods return plain models or
    /// nothing instead of an APIResult.
    /// </summary>
    public class MemberClientService : BaseService, IMemberClientService
    {        
        /// <summary>
        /// Turns a value into text with the invariant culture so the scalar SQL functions receive
        /// decimals with a dot separator whatever the process culture is; for example 12.5m becomes
        /// "12.5" even under a culture that writes "12,5". A null value becomes an empty string,
        /// which is what Convert.ToString returns for a null object, so such an argument reaches
        /// SQL as '' rather than NULL.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Records a plus-membership purchase through pr_wct_m_buy_plus and reports the procedure's
        /// verdict. The procedure answers with rows of (code, message); only the last row read
        /// counts, and only the code "N" is a failure, so an empty result set leaves retcode "" and
        /// the call is reported as a success. No try/catch here: exceptions from the procedure
        /// reach the caller instead of becoming State false.
        /// </summary>
        public APIResult BuyPlusMember(string memberno, string sxid, string plus_id, string outtradeno, DateTime tradedate)
        {
            DynamicParameters parsq = new DynamicParameters();
            parsq.Add("memberno", memberno);
            parsq.Add("sxid", sxid);
            parsq.Add("plus_id", plus_id);
            parsq.Add("outtradeno", outtradeno);
            // The trade time goes as formatted text with a 24-hour clock and second precision, so
            // a time of 2:05:09 PM is sent as 14:05:09 after the date part and any milliseconds
            // are dropped.
            parsq.Add("tradedate", tradedate.ToString("yyyy-MM-dd HH:mm:ss"));

            ClientLogger.Info(@"pr_wct_m_buy_plus '0','{1}','{2}','{3}','{4}'".FormatInvariant(memberno, sxid, plus_id, outtradeno, tradedate.ToString("yyyy-MM-dd HH:mm:ss")));
            // No transaction is passed, so whatever the procedure writes stands on its own. The
            // reader is closed before the result is examined, which frees the connection for the
            // next command on Conn.
            var reader = Conn.ExecuteReader("pr_wct_m_buy_plus", parsq, null, null, CommandType.StoredProcedure);
            string retcode = "";
            string retmess = "";
            while (reader.Read())
            {
                retcode = reader.GetString(0);
                retmess = reader.GetString(1);
            }
            reader.Close();

            ClientLogger.Info("pr_wct_m_buy_plus执行结果 retcode:{0} retmess:{1}".FormatInvariant( retcode,  retmess));
            if (retcode == "N")
            {
                return new APIResult() { State = false, Msg = retmess };
            }

            return new APIResult() { State = true};
        }

        
        /// <summary>
        /// Looks up the member through the cache and registers one when none exists or when IsForce
        /// is set, then looks it up again so the result includes the new row. Regist reports
        /// failure by returning false rather than throwing; the second lookup may then still yield
        /// null, the property access below throws, and the catch turns that into State false with
        /// the exception text.
        /// </summary>
        public APIResult LoginRegist(LoginViewModel loginViewModel)
        {
            try
            {
                MemberInfo memberInfo = MemberCacheMgr.GetMemberInfo(loginViewModel.SXId, loginViewModel.PhoneNo, "", loginViewModel.OpenId, loginViewModel.BranchNo);
                if (memberInfo == null || loginViewModel.IsForce)
                {
                    this.Regist(loginViewModel);
                    memberInfo = MemberCacheMgr.GetMemberInfo(loginViewModel.SXId, loginViewModel.PhoneNo, "", loginViewModel.OpenId, loginViewModel.BranchNo);
                }

                // Existing offline members (isgzmember "1") not arriving with OperType "9" are
                // rebound to their own member number twice, with oper types "9" and then "8", each
                // inside its own MemberChangeBind transaction. Neither result is checked, so a
                // failed rebind still leads to the fresh lookup and a success result. Each
                // MemberChangeBind closes Conn when it finishes.
                if (memberInfo.isgzmember == "1" && loginViewModel.OperType != "9")//已经是线下会员了
                {
                    //原来线下会员只有一张卡 新产品直接打线上会员卡 微消费账号打9 公众号账号打8
                    this.MemberChangeBind(loginViewModel.SXId, loginViewModel.PhoneNo, ClientContext.Current.ShopId, memberInfo.memberNo, memberInfo.memberNo, "9", loginViewModel.Birthday, loginViewModel.OpenId, "");
                    this.MemberChangeBind(loginViewModel.SXId, loginViewModel.PhoneNo, ClientContext.Current.ShopId, memberInfo.memberNo, memberInfo.memberNo, "8", loginViewModel.Birthday, loginViewModel.OpenId, "");
                    memberInfo = MemberCacheMgr.GetMemberInfo(loginViewModel.SXId, loginViewModel.PhoneNo, "", loginViewModel.OpenId, loginViewModel.BranchNo);
                }
                return new APIResult() { State = true, Data = memberInfo };
            }
            catch (Exception e)
            {
                ClientLogger.Error(e.Message);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Resolves a member from any mix of identifiers through MemberCacheMgr, maps franchisee
        /// type codes, and when an openid is supplied rebinds that openid to the member before
        /// returning. A member that can't be found is not an error: State stays true and Data is
        /// null. Exceptions, including a failed non-offline rebind that is rethrown below, end as
        /// State false with the message.
        /// </summary>
        public APIResult GetMemberInfo(string openid, string phone, string memberno, string sxid, string branchno)
        {
            try
            {
                MemberInfo memberInfo = MemberCacheMgr.GetMemberInfo(sxid, phone, memberno, openid, branchno);
                if (memberInfo == null)
                {
                    ClientLogger.Info("GetMemberInfo Null:");
                    return new APIResult() { State = true, Data = null };
                }

                // For franchisees with a prefix in FracnchEx, their own card type codes are mapped
                // back to the shared ones: with prefix "K", typeno "KX" becomes "WX" and "KU"
                // becomes "WU". Any other code is left as read, and an empty prefix or a
                // non-franchisee context skips the mapping entirely.
                if (ClientContext.Current.IsFracnchisees)
                {
                    if (!string.IsNullOrEmpty(ClientContext.Current.FracnchEx))
                    {
                        var typeX = ClientContext.Current.FracnchEx + "X";
                        if (memberInfo.typeno == typeX)
                            memberInfo.typeno = "WX";

                        var typeU = ClientContext.Current.FracnchEx + "U";
                        if (memberInfo.typeno == typeU)
                            memberInfo.typeno = "WU";
                    }
                }

                // Three cases lead to a rebind: a non-offline member with no stored vch_openid, a
                // non-offline member whose stored one differs, and an offline member whose stored
                // one differs; a matching vch_openid needs no call. Note the argument order:
                // openid goes into MemberChangeBind's sxid slot and sxid into its wx_sub_openid
                // slot.
                if (!string.IsNullOrEmpty(openid))//如果是公众号点进去的，并且还没有绑定微消费opoenid，则进行解绑操作，否则正常走
                {
                    if (memberInfo.isgzmember != "1")
                    {
                        if (string.IsNullOrEmpty(memberInfo.vch_openid))
                        {
                            // Non-offline members are rebound with oper type "2". The cached entry
                            // is removed before the result is checked, so it is dropped whether or
                            // not the bind worked; a failure is rethrown so the catch returns
                            // State false with the procedure's message.
                            var bindres = this.MemberChangeBind(openid, phone, ClientContext.Current.ShopId, memberInfo.memberNo, memberInfo.memberNo, "2", string.Empty, sxid, "");
                            MemberCacheMgr.RemoveCacheMember(memberInfo.memberNo);
                            if (!bindres.State)
                            {
                                throw new Exception(bindres.Msg);
                            }
                        }
                        else if (memberInfo.vch_openid != openid)
                        {
                            var bindres = this.MemberChangeBind(openid, phone, ClientContext.Current.ShopId, memberInfo.memberNo, memberInfo.memberNo, "2", string.Empty, sxid, "");
                            MemberCacheMgr.RemoveCacheMember(memberInfo.memberNo);
                            if (!bindres.State)
                            {
                                throw new Exception(bindres.Msg);
                            }
                        }
                    }
                    else if (memberInfo.vch_openid != openid)
                    {
                        // Offline members are rebound with oper type "9"; here the result is
                        // neither checked nor rethrown, so the method returns success even when
                        // the rebind fails. In every branch the returned memberInfo is the object
                        // read before the rebind, so its vch_openid still holds the earlier value.
                        var bindres = this.MemberChangeBind(openid, phone, ClientContext.Current.ShopId, memberInfo.memberNo, memberInfo.memberNo, "9", string.Empty, sxid, "");
                        MemberCacheMgr.RemoveCacheMember(memberInfo.memberNo);
                    }

                }
                return new APIResult() { State = true, Data = memberInfo };
            }
            catch (Exception e)
            {
                ClientLogger.Error("GetMemberInfo Error:", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Lists every member card matching an openid, a phone and an sxid, but only for the
        /// Iscyms3 product; other products get a success with no Data. Each card's encrypted money
        /// and vch_realamount are decrypted into amount and realamount before the list is returned.
        /// </summary>
        public APIResult GetMemberInfoList(string openid, string phone, string sxid)
        {
            try
            {
                if (ClientContext.Current.Iscyms3)
                {
                    DynamicParameters par = new DynamicParameters();
                    par.Add("openid", openid);
                    par.Add("mobile", phone);
                    // Dapper strips a leading "@" from parameter names, so "@sxid" binds to the
                    // same procedure parameter as "sxid" would; the mixed prefixes used throughout
                    // this class are equivalent.
                    par.Add("@sxid", sxid);
                    ClientLogger.Info(@"pr_wct_get_memberinfo_list  '{0}','{1}','{2}'".FormatInvariant(openid, phone, sxid));
                    var memberInfos = Conn.Query<MemberInfo>("pr_wct_get_memberinfo_list ", par, null, true, null, CommandType.StoredProcedure);
                    // IsNotNull and ForEach here are the Common extensions.
                    if (memberInfos.IsNotNull() && memberInfos.Count() > 0)
                    {
                        // The query is buffered (the true argument), so the result is a
                        // materialised list and the decrypted values set here stay on the same
                        // objects that are placed in Data.
                        memberInfos.ForEach(p =>
                        {
                            p.amount = DESHelper.MemAmountDecrypt(p.money);
                            p.realamount = DESHelper.MemAmountDecrypt(p.vch_realamount);
                        });


                    }
                    return new APIResult() { State = true, Data = memberInfos };
                }
                else
                {
                    return new APIResult() { State = true };
                }
            }
            catch (Exception e)
            {
                ClientLogger.Error("GetMemberInfoList Error:", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
           
        }

        
        /// <summary>
        /// Reads one member by member number alone, sending empty strings for the other lookup
        /// keys, and returns the model itself rather than an APIResult. Null means no row; if
        /// several rows come back the first wins. Exceptions are not caught here and reach the
        /// caller.
        /// </summary>
        public MemberInfo GetMember(string memberno)
        {
            DynamicParameters par = new DynamicParameters();
            par.Add("openid", "");
            par.Add("mobile", "");
            par.Add("memberno", memberno);
            par.Add("@sxid", "");
            ClientLogger.Info(@"pr_wct_get_memberinfo '{0}','{1}','{2}','{3}'".FormatInvariant("", "", memberno, ""));
            MemberInfo memberInfo = Conn.Query<MemberInfo>("[pr_wct_get_memberinfo]", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            if (memberInfo !=null)
            {
                
            }
            else
            {
                ClientLogger.Error("GetMemberNullError");
                return null;
            }

            // Temporary members (IsTempMember "1") get ch_favourable "4", overwriting whatever the
            // procedure returned for that field.
            if (memberInfo.IsTempMember == "1")
            {
                memberInfo.ch_favourable = "4";
            }

            // PCode tags the product: "2" for Isplazav5, "1" for Iscyms3, "0" otherwise, with
            // Isplazav5 checked first should both flags be set. Only this overload also forces
            // ch_attribute to "2" for Isplazav5; the four-key overload below leaves ch_attribute
            // as read.
            if (ClientContext.Current.Isplazav5)
            {
                memberInfo.PCode = "2";
                memberInfo.ch_attribute = "2";
            }else if (ClientContext.Current.Iscyms3){
                memberInfo.PCode = "1";
            }
            else
            {
                memberInfo.PCode = "0";
            }
            return memberInfo;
        }

        
        /// <summary>
        /// Returns the compact member model used by recharge and deposit-present code, with
        /// balances decrypted. When sxid, phone, memberno and openid are all null or empty it
        /// returns null without querying; branchno alone is not enough. Null is also returned when
        /// the procedure yields no row, so callers must check before reading amount.
        /// </summary>
        public MemberInfoMini GetMemberMini(string sxid, string phone, string memberno, string openid, string branchno)
        {
            if (string.IsNullOrEmpty(sxid) && string.IsNullOrEmpty(phone) && string.IsNullOrEmpty(memberno) && string.IsNullOrEmpty(openid))
                return null;

            DynamicParameters par = new DynamicParameters();
            // The sxid argument is bound to the "openid" parameter and the openid argument to
            // "@sxid". Callers inside this class pass openid as "", so for them "@sxid" is empty
            // and any sxid they give travels as "openid".
            par.Add("openid", sxid);
            par.Add("mobile", phone);
            par.Add("memberno", memberno);
            par.Add("@sxid", openid);

            // Only for Iscyms3 are the branch and FracnchNo added to the call; for other products
            // branchno is accepted but never sent.
            if (ClientContext.Current.Iscyms3)
            {
                par.Add("@branchno", branchno);
                par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                ClientLogger.Info(@"pr_wct_get_memberinfo_change  '{0}','{1}','{2}','{3}','{4}'".FormatInvariant(sxid, phone, memberno, openid, ClientContext.Current.FracnchNo));
            }
            else
            {
                ClientLogger.Info(@"pr_wct_get_memberinfo_change  '{0}','{1}','{2}','{3}'".FormatInvariant(sxid, phone, memberno, openid));
            }
            
            MemberInfoMini memberInfomini = Conn.Query<MemberInfoMini>("pr_wct_get_memberinfo_change", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            if (memberInfomini !=null)
            {
                // money and vch_realamount hold encrypted balances; amount and realamount receive
                // their decrypted decimal values, which RechargeOrPay later adds to when it
                // computes new balances.
                memberInfomini.amount = DESHelper.MemAmountDecrypt(memberInfomini.money);
                memberInfomini.realamount = DESHelper.MemAmountDecrypt(memberInfomini.vch_realamount);
            }
            else
            {
                ClientLogger.Error("GetMemberMiniNullError");
                return null;
            }
            return memberInfomini;
        }

        public MemberInfo GetMember(string sxid, string phone, string memberno, string openid)
        {
            if (string.IsNullOrEmpty(sxid) && string.IsNullOrEmpty(phone) && string.IsNullOrEmpty(memberno) && string.IsNullOrEmpty(openid))
                return new MemberInfo();

            DynamicParameters par = new DynamicParameters();
            par.Add("openid", sxid);
            par.Add("mobile", phone);
            par.Add("memberno", memberno);
            par.Add("@sxid", openid);

            ClientLogger.Info(@"pr_wct_get_memberinfo '{0}','{1}','{2}','{3}'".FormatInvariant(sxid, phone, memberno, openid));
            MemberInfo memberInfo = Conn.Query<MemberInfo>("[pr_wct_get_memberinfo]", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            if (memberInfo !=null)
            {

            }
            else
            {
                ClientLogger.Error("GetMemberNullError");
                return null;
            }

            if (memberInfo.IsTempMember == "1")
            {
                memberInfo.ch_favourable = "4";
            }
            if (ClientContext.Current.Isplazav5)
            {
                memberInfo.PCode = "2";
            }else if (ClientContext.Current.Iscyms3)
            {
                memberInfo.PCode = "1";
            }
            else
            {
                memberInfo.PCode = "0";
            }
            return memberInfo;
        }

        
        /// <summary>
        /// Creates a member in two stored-procedure steps that share one new GUID as flow_no: the
        /// first writes the registration request, the second processes it with an encrypted zero
        /// opening balance. It returns true only when both run without an exception; any exception,
        /// including a null NickName failing at the length check, is logged and yields false. No
        /// transaction spans the steps, so a failure in the second leaves the first step's row in
        /// place.
        /// </summary>
        public bool Regist(LoginViewModel loginViewModel)
        {
            try
            {
                // An empty branch falls back to "0000"; the value is written onto the caller's
                // model, so LoginRegist and anything else holding the model see the defaulted
                // branch afterwards.
                if (string.IsNullOrEmpty(loginViewModel.BranchNo))
                    loginViewModel.BranchNo = "0000";

                // Nicknames are cut to their first 20 characters: a 25-character name keeps
                // characters 0 to 19 and loses the last five.
                if (loginViewModel.NickName.Length > 20)
                    loginViewModel.NickName = loginViewModel.NickName.Substring(0, 20);

                DynamicParameters par = new DynamicParameters();
                Guid guid = System.Guid.NewGuid();
                par.Add("flow_no", guid);
                par.Add("shopid", this.ShopId);
                par.Add("card_id", loginViewModel.PhoneNo);
                // OperType "9" registers under OpenId, any other type under SXId; the logged text
                // makes the same choice.
                if (loginViewModel.OperType == "9")
                {
                    par.Add("openid", loginViewModel.OpenId);
                }
                else
                {
                    par.Add("openid", loginViewModel.SXId);
                }
                par.Add("vip_name", loginViewModel.NickName);
                par.Add("birthday", loginViewModel.Birthday);
                // Sex "1" maps to the first label; anything else, including null or empty, maps to
                // the second.
                par.Add("vip_sex", loginViewModel.Sex == "1" ? "男" : "女");
                par.Add("mobile", loginViewModel.PhoneNo);
                par.Add("oper_type", loginViewModel.OperType);
                par.Add("ch_ver", 1);
                par.Add("branch_no", loginViewModel.BranchNo);

                // For Isplazav5 the caller's BranchNo is overwritten with "0000" even after the
                // default above, and the card type "WX" and an empty vch_pass are sent; other
                // products send neither of those two parameters.
                if (ClientContext.Current.Isplazav5)
                {
                    // The procedure receives the neutral branch too: Add replaces branch_no in par.
                    loginViewModel.BranchNo = "0000";//不计部门积分
                    par.Add("branch_no", loginViewModel.BranchNo);

                    par.Add("card_type", "WX");
                    par.Add("vip_pass", "");

                    ClientLogger.Info(@"pr_wxsf_member_bind_write_mid_wct '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}',{11},'{12}'".FormatInvariant(guid, ShopId, (loginViewModel.OperType == "9" ? loginViewModel.OpenId : loginViewModel.SXId), loginViewModel.PhoneNo, loginViewModel.NickName, loginViewModel.Birthday, loginViewModel.Sex == "1" ? "男" : "女", "WX", "", loginViewModel.PhoneNo, loginViewModel.OperType, 1, loginViewModel.BranchNo));
                }
                else
                {
                    ClientLogger.Info(@"pr_wxsf_member_bind_write_mid_wct '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},'{10}'".FormatInvariant(guid, ShopId, loginViewModel.PhoneNo, (loginViewModel.OperType == "9" ? loginViewModel.OpenId : loginViewModel.SXId), loginViewModel.NickName, loginViewModel.Birthday, loginViewModel.Sex == "1" ? "男" : "女", loginViewModel.PhoneNo, loginViewModel.OperType, 1, loginViewModel.BranchNo));
                }



                // Step one runs with nothing returned or checked, so only an exception keeps step
                // two from running.
                Conn.Execute("pr_wxsf_member_bind_write_mid_wct", par, null, null, CommandType.StoredProcedure);

                // New cards start with an encrypted zero as card_amount, in the same encrypted
                // form every balance in this class uses.
                string amt = DESHelper.MemAmountEncrypt(0);

                // par1 carries the same guid as flow_no, the only value shared by the two calls.
                // EmpNo is sent as vch_markid and OldMmberNo as oldmemberno.
                DynamicParameters par1 = new DynamicParameters();
                par1.Add("flow_no", guid);
                par1.Add("card_id", loginViewModel.PhoneNo);
                par1.Add("oper_type", loginViewModel.OperType);
                par1.Add("card_amount", amt);
                par1.Add("vch_markid", loginViewModel.EmpNo);
                par1.Add("oldmemberno", loginViewModel.OldMmberNo);
                par1.Add("wx_sub_openid", loginViewModel.OpenId);
                if (ClientContext.Current.Iscyms3)
                {
                    par1.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    // The Iscyms3 variant adds FracnchNo as franchiseesNo; other products send the
                    // seven parameters only.
                    ClientLogger.Info(@"pr_wxsf_member_bind_proc_mid_wct '{0}','{1}','{3}','{2}','{4}','{5}','{6}','{7}'".FormatInvariant(guid, loginViewModel.PhoneNo, amt, loginViewModel.OperType, loginViewModel.EmpNo, loginViewModel.OldMmberNo, loginViewModel.OpenId, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"pr_wxsf_member_bind_proc_mid_wct '{0}','{1}','{3}','{2}','{4}','{5}','{6}'".FormatInvariant(guid, loginViewModel.PhoneNo, amt, loginViewModel.OperType, loginViewModel.EmpNo, loginViewModel.OldMmberNo, loginViewModel.OpenId));
                }
                
                Conn.Execute("pr_wxsf_member_bind_proc_mid_wct", par1, null, null, CommandType.StoredProcedure);
                return true;
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_bind_proc_mid_wct", e);
                return false;
            }
        }

        
        /// <summary>
        /// Asks pr_wxsf_member_deposit_present which bonus rows apply to a recharge of a given
        /// amount at a branch and returns them as MemberDepositPresent. For Isissrestv8 the
        /// member's current decrypted balance is also sent; if the member isn't found GetMemberMini
        /// returns null, reading its amount throws, and the catch turns that into State false.
        /// </summary>
        public APIResult GetDepositPresent(string memberno, string branchNo, decimal floatRecharge_amount)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@branchNo", branchNo);
                par.Add("@UseScopeInverse", 1);//会员卡端填的选项互斥
                par.Add("@floatRecharge_amount", floatRecharge_amount);//浮动充值金额
                if (ClientContext.Current.Isissrestv8)
                {                    
                    var memberInfo = GetMemberMini("", "", memberno, "", branchNo);
                    par.Add("@curamount", memberInfo.amount);
                    ClientLogger.Info(@"执行pr_wxsf_member_deposit_present '{0}','{1}','1',{2},'{3}'".FormatInvariant(memberno, branchNo, floatRecharge_amount, memberInfo.amount));
                }else
                {
                    ClientLogger.Info(@"执行pr_wxsf_member_deposit_present '{0}','{1}','1',{2}".FormatInvariant(memberno, branchNo, floatRecharge_amount));
                }
                
                var memberPresent = Conn.Query<MemberDepositPresent>("pr_wxsf_member_deposit_present", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = memberPresent };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_deposit_present", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Fetches present rows keyed by a deposit number through the preview procedure instead of
        /// computing them from a member and amount; errors become State false with the message.
        /// </summary>
        public APIResult GetDepositPresentPreView(string depositno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@ch_depositno", depositno);
                ClientLogger.Info(@"pr_wxsf_member_deposit_present_preview '{0}'".FormatInvariant(depositno));
                var memberPresent = Conn.Query<MemberDepositPresent>("pr_wxsf_member_deposit_present_preview", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = memberPresent };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_deposit_present_preview", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Asks the scalar function f_get_deposit_present for the bonus on a recharge and returns
        /// only the text before the first "|": a result "30|x" yields "30", and a result without
        /// "|" is returned whole. A null or empty result gives the number 0, so Data is an int in
        /// that case and a string otherwise.
        /// </summary>
        public APIResult GetPresent(string memberno, decimal amount)
        {            
            try
            {
                // This formatted text only goes to the log; the statement that runs binds memberno
                // and amount as parameters below.
                string sql = "SELECT dbo.f_get_deposit_present('{0}',{1},NULL)".FormatInvariant(memberno, amount);
                ClientLogger.Info(sql);
                DynamicParameters presentPar = new DynamicParameters();
                // memberno passes through SqlText, so a null member number reaches the function as
                // an empty string rather than NULL.
                presentPar.Add("memberno", SqlText(memberno));
                presentPar.Add("amount", amount);
                var presentStr = Conn.ExecuteScalar<string>("SELECT dbo.f_get_deposit_present(@memberno,@amount,NULL)", presentPar);
                if (string.IsNullOrEmpty(presentStr))
                    return new APIResult() { State = true, Data = 0 };
                string[] sArray = presentStr.Split('|');

                string present = sArray[0];

                return new APIResult() { State = true, Data = present };
            }
            catch (Exception e)
            {
                ClientLogger.Error("f_get_deposit_present", e);
                return new APIResult() { State = false, Msg = e.Message };
            }                       
        }
        
        /// <summary>
        /// Credits a recharge in two steps: it writes a flow row through
        /// pr_wxsf_member_charge_write_mid_wct, then computes new encrypted balances and hands them
        /// to pr_wxsf_member_charge_proc_mid_wct. On success Data holds the flow number, which is
        /// the caller's wx_flow_no. The two calls share no transaction.
        /// </summary>
        public APIResult RechargeOrPay(string branchno, string sxid, string phoneno, decimal amount, decimal present_amount, string wx_flow_no, string tableno, string MarketingPlanNo, int OtherPresentID, string pay_way, string oper_type, string memberno, string empno)
        {
            try
            {
                // amt is the total credited and realamt the money actually paid: a 100 payment
                // with a 20 bonus gives amt 120 and receipt_amt 100.
                decimal amt = amount + present_amount;
                decimal realamt = amount;
                Random r = new Random();
                int random = r.Next(0, 10000);

                string flowno = wx_flow_no;
                MemberInfoMini member = null;
                // A member number takes priority; without one the member is looked up by sxid and
                // phone. Either way a member that can't be found ends the call before anything is
                // written.
                if (!string.IsNullOrEmpty(memberno))
                {
                    member = this.GetMemberMini("", "", memberno, "", branchno);
                    if (member == null)
                    {
                        ClientLogger.Info("充值失败——GetMember失败：" + sxid + "," + phoneno + "," + memberno);
                        return new APIResult() { State = false, Msg = "充值失败——GetMember失败,会员号：" + memberno };
                    }
                }
                else
                {
                    member = this.GetMemberMini(sxid, phoneno, "", "", branchno);
                    if (member == null)
                    {
                        ClientLogger.Info("充值失败——GetMember失败：" + sxid + "," + phoneno + "," + memberno);
                        return new APIResult() { State = false, Msg = "充值失败——GetMember失败，手机号:" + phoneno };
                    }
                }

                //写流水
                DynamicParameters parsq = new DynamicParameters();
                // flow_no and wx_flow_no get the same value, and the row goes in with is_proc "0".
                // oper_type here is the caller's value, whereas the processing step below always
                // sends "0".
                parsq.Add("flow_no", flowno);
                parsq.Add("card_id", member.memberno);
                parsq.Add("oper_type", oper_type);
                parsq.Add("oper_date", DateTime.Now);
                parsq.Add("amt", amt);
                parsq.Add("receipt_amt", realamt);
                parsq.Add("wx_flow_no", wx_flow_no);
                parsq.Add("branch_no", branchno);
                parsq.Add("is_proc", "0");
                parsq.Add("ch_ver", "1");
                String paymode = pay_way;
                parsq.Add("paymode", paymode);

                ClientLogger.Info("branchno:{0} 执行:pr_wxsf_member_charge_write_mid_wct '{1}','{2}','{9}','{3}','{4}',{5},{6},'{7}','{0}','0','1','{8}'".FormatInvariant(branchno, flowno, member.memberno, "0", DateTime.Now, amt, realamt, wx_flow_no, paymode, oper_type));
                Conn.Execute("pr_wxsf_member_charge_write_mid_wct", parsq, null, null, CommandType.StoredProcedure);

                // New balances are computed from the plaintext values read before this call: with
                // amount 50 and realamount 40 on file, a 100 payment plus a 20 bonus encrypts 170
                // as the card amount and 140 as the receipt amount.
                decimal memamount = member.amount;

                string cardAmount = DESHelper.MemAmountEncrypt(memamount + amount + present_amount);
                string cardReceiptAmount = DESHelper.MemAmountEncrypt(member.realamount + amount);
                // An empty cipher text means encryption failed; the call stops, but the flow row
                // from step one has already been written and is not removed here.
                if(string.IsNullOrEmpty(cardAmount) || string.IsNullOrEmpty(cardReceiptAmount))
                {
                    ClientLogger.Info("加解密异常：余额加密失败");
                    return new APIResult() { State = false, Msg = "充值失败，余额加密失败！" };
                }
                
                //充值账计算
                DynamicParameters parCheck = new DynamicParameters();
                // The processing step gets the new encrypted balances together with the old
                // plaintext ones (num_amount, num_receiptamount) and the old encrypted money as
                // pre_amount.
                parCheck.Add("flow_no", flowno);
                parCheck.Add("card_id", member.memberno);
                parCheck.Add("oper_type", "0");
                parCheck.Add("card_amount", cardAmount);
                parCheck.Add("card_receiptamount", cardReceiptAmount);
                parCheck.Add("num_amount", member.amount);
                parCheck.Add("num_receiptamount", member.realamount);
                parCheck.Add("vch_salebranchno", branchno);
                // A table number is qualified with its branch: branch "0001" and table "A3" give
                // "0001_A3"; no table gives an empty string.
                string tableId = "";
                if (!string.IsNullOrEmpty(tableno))
                    tableId = branchno + "_" + tableno;

                parCheck.Add("tableno", tableId);
                parCheck.Add("MarketingPlanNo", MarketingPlanNo);
                parCheck.Add("OtherPresentID", OtherPresentID);
                parCheck.Add("pre_amount", member.money);

                // Only Iscyms3 sends the employee number; for other products empno is ignored.
                if (ClientContext.Current.Iscyms3)
                {
                    parCheck.Add("empno", empno);
                    ClientLogger.Info(@"branchno:{0} 执行pr_wxsf_member_charge_proc_mid_wct '{1}','{2}','0','{3}','{4}',{5},{6},'{7}','{8}','{9}',{10},'{11}','{12}' ".FormatInvariant(branchno, flowno, member.memberno, cardAmount, cardReceiptAmount, member.amount, member.realamount, branchno, tableno, MarketingPlanNo, OtherPresentID, member.money, empno));
                }
                else
                {
                    ClientLogger.Info(@"branchno:{0} 执行pr_wxsf_member_charge_proc_mid_wct '{1}','{2}','0','{3}','{4}',{5},{6},'{7}','{8}','{9}',{10},'{11}' ".FormatInvariant(branchno, flowno, member.memberno, cardAmount, cardReceiptAmount, member.amount, member.realamount, branchno, tableno, MarketingPlanNo, OtherPresentID, member.money));
                }
                
                // The procedure reports back as rows of (code, message); the last row wins and
                // only "N" is a failure, so an empty result counts as success and the flow number
                // is returned.
                var reader = Conn.ExecuteReader("pr_wxsf_member_charge_proc_mid_wct", parCheck, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();

                ClientLogger.Info("pr_wxsf_member_charge_proc_mid_wct执行结果 retcode:{0} retmess:{1}".FormatInvariant(retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = false, Msg = retmess };
                }

                return new APIResult() { State = true, Data = flowno };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_charge_write_mid_wct||pr_wxsf_member_charge_proc_mid_wct", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Runs the second point-calculation pass, f_save_clear_point_calc_mul, over a first-pass
        /// total. Products isscyms3 and isshsk9 get 0, HelperMode "3" returns the input unchanged,
        /// and a zero input skips the function. A failure also returns the input unchanged with
        /// State true, so callers can't tell a failed pass from one that changed nothing.
        /// </summary>
        public APIResult GetPointSecond(string memberno, decimal ldec_point_all)
        {
            if (ClientContext.Current.ProductCode== "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                //菜易没有积分
                return new APIResult() { State = true, Data = 0 };
            }

            try
            {
                if (ClientContext.Current.HelperMode == "3")
                    return new APIResult() { State = true, Data = ldec_point_all };

                //计算第二轮积分
                if (ldec_point_all != 0)
                {
                    string sql2 = @"select dbo.f_save_clear_point_calc_mul('{0}','{1}')".FormatInvariant(memberno, ldec_point_all);
                    ClientLogger.Info(sql2);
                    DynamicParameters mulPar = new DynamicParameters();
                    mulPar.Add("memberno", SqlText(memberno));
                    // The point total is sent as invariant text, so 12.5 goes as "12.5" whatever
                    // the process culture.
                    mulPar.Add("point", SqlText(ldec_point_all));
                    ldec_point_all = Conn.ExecuteScalar<decimal>("select dbo.f_save_clear_point_calc_mul(@memberno,@point)", mulPar);
                    ClientLogger.Info("第二轮计算出的积分：" + ldec_point_all.ToString());
                }

                return new APIResult() { State = true, Data = ldec_point_all };
            }
            catch (Exception e)
            {
                ClientLogger.Error("f_save_clear_point_calc_mul", e);
                return new APIResult() { Data = ldec_point_all, State = true };
            }
        }
        
        /// <summary>
        /// Computes the first-pass points for a payment from a member serialised as JSON. Products
        /// isscyms3 and isshsk9 get 0 at once. Any failure, including JSON that can't be read or a
        /// null memberJson, is logged and reported as State true with 0 points.
        /// </summary>
        public APIResult GetPointFirst(string tableno, string billno, string payno, string memberJson, decimal payamount)
        {
            if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                //菜易没有积分
                return new APIResult() { State = true, Data = 0 };
            }

            try
            {

                MemberInfo member = JsonConvert.DeserializeObject<MemberInfo>(memberJson);

                decimal point = 0;
                // Flags "3" and "5" are scored by GetPointFirstBySeries instead, so a given member
                // gets a nonzero first pass from at most one of the two methods; any other flag
                // leaves point at 0.
                if (member.ch_area_flag == "1" || member.ch_area_flag == "2" || member.ch_area_flag == "4")//属性为消费或全面，计算积分
                {
                    // sql is a readable copy for the log; paramSql with p0 to p12 is what runs.
                    // The first argument is always 0, sent as the text "0".
                    string sql = @"select dbo.f_wct_clear_point_calc('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}'".FormatInvariant(0, tableno, billno, payno, member.memberNo, ClientContext.Current.Isissrestv8? member.pointRule:member.typeno, member.ch_area_flag, member.ch_calc_type, member.num_amount, member.int_calc_time, member.int_calc, member.ch_spec_calc, member.ch_int_calc);
                    string paramSql = "select dbo.f_wct_clear_point_calc(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12";
                    DynamicParameters pointPar = new DynamicParameters();
                    pointPar.Add("p0", SqlText(0));
                    pointPar.Add("p1", SqlText(tableno));
                    pointPar.Add("p2", SqlText(billno));
                    pointPar.Add("p3", SqlText(payno));
                    pointPar.Add("p4", SqlText(member.memberNo));
                    // Isissrestv8 scores by the member's pointRule; other products score by
                    // typeno.
                    pointPar.Add("p5", SqlText(ClientContext.Current.Isissrestv8 ? member.pointRule : member.typeno));
                    pointPar.Add("p6", SqlText(member.ch_area_flag));
                    pointPar.Add("p7", SqlText(member.ch_calc_type));
                    pointPar.Add("p8", SqlText(member.num_amount));
                    pointPar.Add("p9", SqlText(member.int_calc_time));
                    pointPar.Add("p10", SqlText(member.int_calc));
                    pointPar.Add("p11", SqlText(member.ch_spec_calc));
                    pointPar.Add("p12", SqlText(member.ch_int_calc));
                    // For Isplazav5 the function takes a fourteenth argument, the payment amount.
                    // Both texts get it appended before the closing parenthesis is added, so the
                    // parenthesis must stay the last thing appended.
                    if (ClientContext.Current.Isplazav5)
                    {
                        sql += @",'{0}'".FormatInvariant(payamount);
                        paramSql += ",@p13";
                        pointPar.Add("p13", SqlText(payamount));
                    }
                    sql += ")";
                    paramSql += ")";
                    ClientLogger.Info("执行 " + sql);
                    point = Conn.ExecuteScalar<decimal>(paramSql, pointPar);
                }
                ClientLogger.Info("第一轮积分：" + point.ToString());
                return new APIResult() { Data = point, State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("f_wct_clear_point_calc", e);
                return new APIResult() { Data = 0, State = true };
            }
        }

        
        /// <summary>
        /// Computes first-pass points per dish series: for members with ch_area_flag "3" or "5" it
        /// calls f_wct_clear_point_calc_type once per dish-type entry and sums the results, so
        /// entries scoring 12.5 and 7 give 19.5. Other flags give 0. An exception at any point,
        /// even after some entries were scored, yields 0 with State true rather than the partial
        /// sum.
        /// </summary>
        public APIResult GetPointFirstBySeries(string payno, string memberJson, string dishTyoeCalcJson)
        {
            if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                //菜易没有积分
                return new APIResult() { State = true, Data = 0 };
            }

            try
            {
                MemberInfo member = JsonConvert.DeserializeObject<MemberInfo>(memberJson);
                // DishTyoeCalc is also the row type GetPointSeriesType returns. A JSON "null"
                // leaves the list null, which only throws once the flag check lets the loop run.
                List<DishTyoeCalc> dishTyoeCalc = JsonConvert.DeserializeObject<List<DishTyoeCalc>>(dishTyoeCalcJson);
                decimal ldec_point_all = 0m;
                if (member.ch_area_flag == "3" || member.ch_area_flag == "5")//计算系列积分
                {
                    decimal score = 0m;
                    // One database round trip per entry; score is overwritten on each pass while
                    // ldec_point_all carries the running total.
                    dishTyoeCalc.ForEach(p =>
                    {
                        var sqlType = @"select dbo.f_wct_clear_point_calc_type('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')".FormatInvariant(payno, p.ch_type, p.num_amount, p.num_calc, member.ch_spec_calc, member.ch_calc_type, member.ch_area_flag, member.ch_int_calc);
                        ClientLogger.Info(sqlType);
                        DynamicParameters typePar = new DynamicParameters();
                        typePar.Add("p0", SqlText(payno));
                        typePar.Add("p1", SqlText(p.ch_type));
                        typePar.Add("p2", SqlText(p.num_amount));
                        typePar.Add("p3", SqlText(p.num_calc));
                        typePar.Add("p4", SqlText(member.ch_spec_calc));
                        typePar.Add("p5", SqlText(member.ch_calc_type));
                        typePar.Add("p6", SqlText(member.ch_area_flag));
                        typePar.Add("p7", SqlText(member.ch_int_calc));
                        score = Conn.ExecuteScalar<decimal>("select dbo.f_wct_clear_point_calc_type(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)", typePar);
                        ldec_point_all += score;
                        ClientLogger.Info("score:" + score.ToString() + "||ldec_point_all:" + ldec_point_all.ToString());
                    });
                }
                ClientLogger.Info("第一轮积分：" + ldec_point_all.ToString());

                return new APIResult() { Data = ldec_point_all, State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("f_wct_clear_point_calc_type", e);
                return new APIResult() { Data = 0, State = true };
            }
        }

        
        /// <summary>
        /// Loads the per-series scoring rows for a member type. Products isscyms3 and isshsk9 get
        /// 0. A failure still reports State true, with Data set to the string "[]" rather than an
        /// empty list, so callers may see either shape.
        /// </summary>
        public APIResult GetPointSeriesType(string typeno)
        {
            if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                //菜易没有积分
                return new APIResult() { State = true, Data = 0 };
            }
            try
            {
                // hqflag is "N" under HelperMode "3" and "Y" otherwise; the same switch recurs in
                // most methods below.
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters parsq = new DynamicParameters();
                parsq.Add("typeno", typeno);
                parsq.Add("hqflag", hqParm);
                ClientLogger.Info(@"pr_wct_point_series_type '{0}','{1}'".FormatInvariant(typeno, hqParm));
                var typeCalcs = Conn.Query<DishTyoeCalc>("pr_wct_point_series_type", parsq, null, true, null, CommandType.StoredProcedure).ToList();
                return new APIResult() { State = true, Data = typeCalcs };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_point_series_type", e);
                return new APIResult() { State = true, Data = "[]" };
            }
        }
        
        /// <summary>
        /// Runs pr_wct_m_checkout_point inside a transaction with as_type "2". The procedure's last
        /// (code, message) row decides: "N" rolls back and returns the message, anything else,
        /// including no rows at all, commits. Products isscyms3 and isshsk9 return before the
        /// connection is touched.
        /// </summary>
        public APIResult CheckOutPoint(string payno, string memberno, decimal point, string branchno, decimal amount)
        {//将积分从会员帐户扣除，并记录流水

            if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                //菜易没有积分
                return new APIResult() { State = true, Data = 0 };
            }

            // Closing then opening leaves Conn open whatever state earlier calls left it in, which
            // BeginTransaction needs; the finally block closes it again. The reader is closed
            // before Commit or Rollback because SqlClient rejects further work on a connection
            // while a reader is open.
            Conn.Close();
            Conn.Open();
            IDbTransaction tran = Conn.BeginTransaction();

            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters parsq = new DynamicParameters();
                parsq.Add("@payno", payno);
                parsq.Add("@memberno", memberno);
                parsq.Add("@point", point);
                parsq.Add("@as_hqflag", hqParm);
                parsq.Add("@as_type", "2");
                parsq.Add("@as_branchno", branchno);
                parsq.Add("@ldec_amt", amount);
                var reader = Conn.ExecuteReader("pr_wct_m_checkout_point", parsq, tran, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();

                ClientLogger.Info(@"pr_wct_m_checkout_point '{0}','{1}',{2},'{3}','{4}','{5}',{6} 结果：retcode:{7}:message:{8}".FormatInvariant(payno, memberno, point, hqParm, "2", branchno, amount, retcode, retmess));
                if (retcode == "N")
                {
                    tran.Rollback();
                    return new APIResult() { State = false, Msg = retmess };
                }
                tran.Commit();

                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                tran.Rollback();
                ClientLogger.Error("pr_wct_m_checkout_point", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                Conn.Close();
            }          
        }

        
        /// <summary>
        /// Adds a point record through pr_wct_add_t_mhq_point only when hqflag would be "Y":
        /// products isscyms3 and isshsk9 and HelperMode "3" return without writing. It returns
        /// nothing and swallows errors after logging them, so callers never learn of a failure.
        /// </summary>
        public void AddMemberPointRecord(string branchno, string memberno, decimal num_point, string cardno, string payno)
        {
            if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
            {
                return;
            }
            try
            {
                string as_hqflag = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                if (as_hqflag == "N") return;

                DynamicParameters par = new DynamicParameters();
                par.Add("@vch_memberno", memberno);
                par.Add("@ch_payno", payno);
                par.Add("@num_point", num_point);
                par.Add("@vch_cardno", cardno);
                ClientLogger.Info(@"branchno:{0} 执行pr_wct_add_t_mhq_point '{1}', '{2}', '{3}'".FormatInvariant(branchno, memberno, payno, num_point, cardno));
                Conn.Execute("pr_wct_add_t_mhq_point", par, null, null, CommandType.StoredProcedure);
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_add_t_mhq_point", e);
            }
        }
        
        /// <summary>
        /// Pages through a member's deposit records from a cut-off one month before now. AddMonths
        /// clamps to the end of the shorter month, so on the 31st of a month whose predecessor has
        /// 30 days the cut-off falls on the 30th, same time of day.
        /// </summary>
        public APIResult GetDepositlList(string memberno, int pageIndex, int pageSize)
        {
            try
            {
                DateTime operdate = DateTime.Now.AddMonths(-1);
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@operdate", operdate);
                par.Add("@pageIndex", pageIndex);
                par.Add("@pageSize", pageSize);
                ClientLogger.Info(@"pr_wct_get_member_depositlist '{0}', '{1}', '{2}',{3},{4}".FormatInvariant(memberno, hqParm, operdate, pageIndex, pageSize));
                var listpays = Conn.Query<DepositPay>("pr_wct_get_member_depositlist", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = listpays };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_member_depositlist", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Same parameters and one-month cut-off as GetDepositlList, read through the pay-list
        /// procedure instead.
        /// </summary>
        public APIResult GetDepositlPayList(string memberno, int pageIndex, int pageSize)
        {
            try
            {
                DateTime operdate = DateTime.Now.AddMonths(-1);
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@operdate", operdate);
                par.Add("@pageIndex", pageIndex);
                par.Add("@pageSize", pageSize);
                ClientLogger.Info(@"pr_wct_get_member_deposit_pay_list '{0}', '{1}', '{2}',{3},{4}".FormatInvariant(memberno, hqParm, operdate, pageIndex, pageSize));
                var listpays = Conn.Query<DepositPay>("pr_wct_get_member_deposit_pay_list", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = listpays };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_member_deposit_pay_list", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Same parameters and one-month cut-off as the deposit lists, returning Point rows from
        /// the point-list procedure.
        /// </summary>
        public APIResult GetPointList(string memberno, int pageIndex, int pageSize)
        {
            try
            {
                DateTime operdate = DateTime.Now.AddMonths(-1);
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@operdate", operdate);
                par.Add("@pageIndex", pageIndex);
                par.Add("@pageSize", pageSize);
                ClientLogger.Info(@"pr_wct_get_member_pointlist '{0}', '{1}', '{2}',{3},{4}".FormatInvariant(memberno, hqParm, operdate, pageIndex, pageSize));
                var listpoints = Conn.Query<Point>("pr_wct_get_member_pointlist", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = listpoints };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_member_pointlist", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Reads the company settings with no parameters; Data is the first row, or null when the
        /// procedure returns none.
        /// </summary>
        public APIResult GetCompanyInfo()
        {
            try
            {

                var companyInfo = Conn.Query< ClientHQConfigModel >("pr_wct_companyinfo_get", null, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = companyInfo };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_companyinfo_get", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Issues tickets to a member through pr_wct_m_send_ticket in a transaction, rolling back
        /// when the last result code is "N". Validity dates go as yyyy-MM-dd text and the daily
        /// window as HH:mm, so only the date part of begin and end and only the time part of
        /// begin_time and end_time reach the procedure; ch_time is fixed at "0" and send_time is
        /// empty.
        /// </summary>
        public APIResult SendTicket(string memberno, string vch_ticketname, DateTime begin, DateTime end, decimal num, decimal ticket_amt, decimal num_amt, DateTime begin_time, DateTime end_time, string origin, decimal num_buyprice, string ls_mess, string vch_branchno, string vch_week, string ch_usemode)
        {
            IDbTransaction tran = null;
            try
            {
                Conn.Close();
                Conn.Open();
                tran = Conn.BeginTransaction();

                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();

                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@vch_ticketname", vch_ticketname);
                par.Add("@begin", begin.ToString("yyyy-MM-dd"));
                par.Add("@end", end.ToString("yyyy-MM-dd"));
                par.Add("@num", num);
                par.Add("@ticket_amt", ticket_amt);
                par.Add("@num_amt", num_amt);
                par.Add("@ls_mess", ls_mess);
                par.Add("@ch_time", "0");
                par.Add("@send_time", "");
                par.Add("@begin_time", begin_time.ToString("HH:mm"));
                par.Add("@end_time", end_time.ToString("HH:mm"));
                par.Add("@origin", origin);
                par.Add("@num_buyprice", num_buyprice);
                par.Add("@vch_branchno", vch_branchno);

                par.Add("@ch_usemode", ch_usemode);

                // vch_week is sent only for Isissrestv8; other products never pass it even though
                // the caller supplies it.
                if (ClientContext.Current.Isissrestv8)
                {
                    par.Add("@vch_week", vch_week);

                    ClientLogger.Info(@"EXEC dbo.pr_wct_m_send_ticket
                                                @memberno = '{0}', --varchar(30)
                                                @as_hqflag = '{1}', --varchar(1)
                                                @vch_ticketname = '{2}', --varchar(40)
                                                @begin = '{3}', --varchar(10)
                                                @end = '{4}', --varchar(10)
                                                @num = {5}, --int
                                                @ticket_amt = {6}, --numeric
                                                @num_amt = {7}, --numeric
                                                @ls_mess = '{12}', --varchar(300)
                                                @ch_time = '0', --varchar(1)
                                                @send_time = '', --datetime
                                                @begin_time = '{8}', --varchar(5)
                                                @end_time = '{9}',-- varchar(5)
                                                @origin='{10}',
                                                @num_buyprice={11},
                                                @vch_branchno='{13}',
                                                @vch_week={14},
                                                @ch_usemode={15}".FormatInvariant(memberno, hqParm, vch_ticketname, begin.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"), num, ticket_amt, num_amt, begin_time.ToString("HH:mm"), end_time.ToString("HH:mm"), origin, num_buyprice, ls_mess, vch_branchno, vch_week, ch_usemode));
                }
                else
                {
                    ClientLogger.Info(@"EXEC dbo.pr_wct_m_send_ticket
                                                @memberno = '{0}', --varchar(30)
                                                @as_hqflag = '{1}', --varchar(1)
                                                @vch_ticketname = '{2}', --varchar(40)
                                                @begin = '{3}', --varchar(10)
                                                @end = '{4}', --varchar(10)
                                                @num = {5}, --int
                                                @ticket_amt = {6}, --numeric
                                                @num_amt = {7}, --numeric
                                                @ls_mess = '{12}', --varchar(300)
                                                @ch_time = '0', --varchar(1)
                                                @send_time = '', --datetime
                                                @begin_time = '{8}', --varchar(5)
                                                @end_time = '{9}',-- varchar(5)
                                                @origin='{10}',
                                                @num_buyprice={11},
                                                @vch_branchno='{13},
                                                @ch_usemode={14}' ".FormatInvariant(memberno, hqParm, vch_ticketname, begin.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"), num, ticket_amt, num_amt, begin_time.ToString("HH:mm"), end_time.ToString("HH:mm"), origin, num_buyprice, ls_mess, vch_branchno, ch_usemode)); 
                }
                
                // The transaction is handed to the reader call because SqlClient requires every
                // command on a connection with an open transaction to be enlisted in it.
                var reader = Conn.ExecuteReader("pr_wct_m_send_ticket", par, tran, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info("pr_wct_m_send_ticket结果:success:" + retcode + "||message:" + retmess);
                if (retcode == "N")
                {
                    tran.Rollback();
                    return new APIResult() { State = false, Msg = retmess };
                }
                tran.Commit();
                return new APIResult() { State = true};
            }
            catch (Exception e)
            {
                tran.Rollback();
                ClientLogger.Error("pr_wct_m_send_ticket", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                Conn.Close();
            }
          
        }

        /// <summary>
        /// Issues a shared ticket through pr_wct_m_send_ticket_share with the same date, time and
        /// transaction handling as SendTicket. ls_mess is always empty here; the share adds the
        /// ticket type, the shared ticket number and the earlier member number as vch_membernoold.
        /// </summary>
        public APIResult SendTicketShare(string memberno, string vch_ticketname, DateTime begin, DateTime end, decimal num, decimal ticket_amt, decimal num_amt, DateTime begin_time, DateTime end_time, string origin, string ticket_type, string share_ticketno, string oldmemberno)
        {
            IDbTransaction tran = null;
            try
            {
                Conn.Close();
                Conn.Open();
                tran = Conn.BeginTransaction();

                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();

                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@vch_ticketname", vch_ticketname);
                par.Add("@begin", begin.ToString("yyyy-MM-dd"));
                par.Add("@end", end.ToString("yyyy-MM-dd"));
                par.Add("@num", num);
                par.Add("@ticket_amt", ticket_amt);
                par.Add("@num_amt", num_amt);
                par.Add("@ls_mess", "");
                par.Add("@ch_time", "0");
                par.Add("@send_time", "");
                par.Add("@begin_time", begin_time.ToString("HH:mm"));
                par.Add("@end_time", end_time.ToString("HH:mm"));
                par.Add("@origin", origin);
                par.Add("@vch_tickettype", ticket_type);
                par.Add("@vch_membernoold", oldmemberno);
                par.Add("@vch_shareticket", share_ticketno);
                ClientLogger.Info(@"EXEC dbo.pr_wct_m_send_ticket_share
                                                @memberno = '{0}', --varchar(30)
                                                @as_hqflag = '{1}', --varchar(1)
                                                @vch_ticketname = '{2}', --varchar(40)
                                                @begin = '{3}', --varchar(10)
                                                @end = '{4}', --varchar(10)
                                                @num = {5}, --int
                                                @ticket_amt = {6}, --numeric
                                                @num_amt = {7}, --numeric
                                                @ls_mess = '', --varchar(300)
                                                @ch_time = '0', --varchar(1)
                                                @send_time = '', --datetime
                                                @begin_time = '{8}', --varchar(5)
                                                @end_time = '{9}',-- varchar(5)
                                                @origin='{10}'
                                                @vch_tickettype = '{11}',
                                                @vch_membernoold = '{12}',
                                                @vch_shareticket = '{13}'".FormatInvariant(memberno, hqParm, vch_ticketname, begin.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"), num, ticket_amt, num_amt, begin_time.ToString("HH:mm"), end_time.ToString("HH:mm"), origin, ticket_type, oldmemberno, share_ticketno));
                var reader = Conn.ExecuteReader("pr_wct_m_send_ticket_share", par, tran, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info("pr_wct_m_send_ticket结果:success:" + retcode + "||message:" + retmess);
                if (retcode == "N")
                {
                    tran.Rollback();
                    return new APIResult() { State = false, Msg = retmess };
                }
                tran.Commit();
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                tran.Rollback();
                ClientLogger.Error("pr_wct_m_send_ticket_share", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                Conn.Close();
            }

        }

        
        /// <summary>
        /// Lists tickets usable for a bill amount at a branch. Isplazav5 gets an empty list without
        /// a query. The ticket count is only logged; a buffered Dapper query returns an empty list
        /// rather than null when no rows match.
        /// </summary>
        public APIResult GetTikets(string memberno, decimal adecamt, string branchno, string ch_usemode)
        {
            if (ClientContext.Current.Isplazav5)
            {
                return new APIResult() { State = true, Data = new List<Ticket>() };
            }
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@adec_amt", adecamt);
                par.Add("@vch_branchno", branchno);
                par.Add("@ch_usemode", ch_usemode);
                ClientLogger.Info(@"pr_wct_m_get_ticket '{0}','{1}',{2},'{3}',{4}".FormatInvariant(memberno, hqParm, adecamt, branchno, ch_usemode));
                var tickets = Conn.Query<Ticket>("pr_wct_m_get_ticket", par, null, true, null, CommandType.StoredProcedure);
                int ticketCount = 0;
                if (tickets != null) ticketCount = tickets.Count();
                ClientLogger.Info(@"pr_wct_m_get_ticket, result ticket count {0}".FormatInvariant(ticketCount));
                return new APIResult() { State = true, Data = tickets };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticket", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Pages through all of a member's tickets; Iscyms3 also sends FracnchNo, which appears in
        /// its log line as well.
        /// </summary>
        public APIResult GetAllTikets(string memberno, int pageIndex, int pageSize)
        {
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@pageIndex", pageIndex);
                par.Add("@pageSize", pageSize);

                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"pr_wct_m_get_ticket_all '{0}','{1}',{2},{3},'{4}'".FormatInvariant(memberno, hqParm, pageIndex, pageSize, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"pr_wct_m_get_ticket_all '{0}','{1}',{2},{3}".FormatInvariant(memberno, hqParm, pageIndex, pageSize));
                }
                
                var tickets = Conn.Query<TicketAll>("pr_wct_m_get_ticket_all", par, null, true, null, CommandType.StoredProcedure);                
                return new APIResult() { State = true, Data = tickets };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticket_all", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Same paging parameters as GetAllTikets but without any franchisee number, read through
        /// the use-or-limit procedure.
        /// </summary>
        public APIResult GetAllUseOrLimitTikets(string memberno, int pageIndex, int pageSize)
        {
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@pageIndex", pageIndex);
                par.Add("@pageSize", pageSize);

                ClientLogger.Info(@"pr_wct_m_get_ticket_all_useorlimit '{0}','{1}',{2},{3}".FormatInvariant(memberno, hqParm, pageIndex, pageSize));
                var tickets = Conn.Query<TicketAll>("pr_wct_m_get_ticket_all_useorlimit", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = tickets };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticket_all_useorlimit", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Reads ticket rows keyed by a deposit number and deposit type through the preview
        /// procedure rather than by member.
        /// </summary>
        public APIResult GetAllTiketsPreView(string ch_depositno, string ch_deposittype)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@ch_depositno", ch_depositno);
                par.Add("@ch_deposittype", ch_deposittype);

                ClientLogger.Info(@"pr_wct_m_get_ticket_all_preview '{0}','{1}',".FormatInvariant(ch_depositno, ch_deposittype));
                var tickets = Conn.Query<TicketAll>("pr_wct_m_get_ticket_all_preview", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = tickets };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticket_all_preview", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Lists dish-discount tickets for a set of dishes. The request is always page 1 with size
        /// 150, so callers get no paging control. Isplazav5 gets an empty list without a query;
        /// ch_usemode is sent but left out of the log text.
        /// </summary>
        public APIResult GetDishFavTikets(string memberno, string dishnos, string branchno, string ch_usemode)
        {
            if (ClientContext.Current.Isplazav5)
            {
                return new APIResult() { State = true, Data = new List<DishFavTicket>() };
            }

            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@dishnos", dishnos);
                par.Add("@pageIndex", 1);
                par.Add("@pageSize", 150);
                par.Add("@vch_branchno", branchno);
                par.Add("@ch_usemode", ch_usemode);
                ClientLogger.Info(@"pr_wct_m_get_dishfav_ticket '{0}','{1}','{2}',1,150,'{3}'".FormatInvariant(memberno, hqParm, dishnos, branchno));
                var tickets = Conn.Query<DishFavTicket>("pr_wct_m_get_dishfav_ticket", par, null, true, null, CommandType.StoredProcedure);
                return new APIResult() { State = true, Data = tickets };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_dishfav_ticket", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Reads the member's first privilege row and trims dt_limit to a date, rewriting it as
        /// yyyy-MM-dd. A null dt_limit becomes "0001-01-01", since Convert.ToDateTime maps null to
        /// DateTime.MinValue; text that can't be parsed throws and ends as State false.
        /// </summary>
        public APIResult GetPrivilege(string memberno)
        {
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                var privilege = Conn.Query<Privilege>("pr_wct_get_member_tequan", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                if (privilege != null)
                {
                    DateTime dtlimit = Convert.ToDateTime(privilege.dt_limit);
                    privilege.dt_limit = dtlimit.ToString("yyyy-MM-dd");
                }

                return new APIResult() { State = true, Data = privilege };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_member_tequan", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Changes points through pr_wct_m_point with the caller's as_type. The affected-row count
        /// in r is not examined, so only an exception produces State false.
        /// </summary>
        public APIResult LotterySignPoint(string memberno, decimal point, string as_type)
        {
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@point", point);
                par.Add("@as_hqflag", hqParm);
                par.Add("@as_type", as_type);

                ClientLogger.Info(@"exec pr_wct_m_point '{0}',{1},'{2}','{3}'".FormatInvariant(memberno, point, hqParm, as_type));
                var r = Conn.Execute("pr_wct_m_point", par, null, null, CommandType.StoredProcedure);
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_point", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Pays with points through pr_wct_m_point_pay; isscyms3 and isshsk9 return success without
        /// a call. As in LotterySignPoint, nothing the procedure returns is checked.
        /// </summary>
        public APIResult PointPay(string memberno, decimal point, string as_type, string payno, string as_memo_ag, string branchno)
        {
            try
            {
                if (ClientContext.Current.ProductCode == "isscyms3" || ClientContext.Current.ProductCode == "isshsk9")
                {
                    //菜易没有积分
                    return new APIResult() { State = true };
                }

                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@point", point);
                par.Add("@as_hqflag", hqParm);
                par.Add("@as_type", as_type);
                par.Add("@as_memo_ag", as_memo_ag);
                par.Add("@payno", payno);
                par.Add("@branchno", branchno);

                ClientLogger.Info(@"exec pr_wct_m_point_pay '{0}',{1},'{2}','{3}','{4}','{5}','{6}'".FormatInvariant(memberno, point, hqParm, as_type, as_memo_ag, payno, branchno));
                var r = Conn.Execute("pr_wct_m_point_pay", par, null, null, CommandType.StoredProcedure);
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_point_pay", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Reads one of a member's tickets by ticket number; Data is null when no row matches.
        /// </summary>
        public APIResult GetTicketInfo(string memberno, string ticketno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@ticketno", ticketno);
                ClientLogger.Info(@"exec pr_wct_m_get_ticketinfo '{0}','{1}'".FormatInvariant(memberno, ticketno));
                var ticket = Conn.Query<Ticket>("pr_wct_m_get_ticketinfo", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = ticket };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticketinfo", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Preview counterpart of GetTicketInfo, keyed by deposit number, deposit type and flow id;
        /// Data is null when no row matches.
        /// </summary>
        public APIResult GetTicketInfoPreView(string ch_depositno, string ch_deposittype, int int_flowid)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@ch_depositno", ch_depositno);
                par.Add("@ch_deposittype", ch_deposittype);
                par.Add("@int_flowid", int_flowid);
                ClientLogger.Info(@"exec pr_wct_m_get_ticketinfo_preview '{0}','{1}','{2}'".FormatInvariant(ch_depositno, ch_deposittype, int_flowid));
                var ticket = Conn.Query<Ticket>("pr_wct_m_get_ticketinfo_preview", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = ticket };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_ticketinfo_preview", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Reads one dish-discount ticket by member, ticket number and int_id; the first row wins
        /// and none gives null Data.
        /// </summary>
        public APIResult GetDishTicketInfo(string memberno, string ticketno, int int_id)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@ticketno", ticketno);
                par.Add("@int_id", int_id);
                ClientLogger.Info(@"exec pr_wct_m_get_dishfavinfo '{0}','{1}',{2}".FormatInvariant(memberno, ticketno, int_id));
                var dishTicket = Conn.Query<DishFavTicket>("pr_wct_m_get_dishfavinfo", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = dishTicket };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_dishfavinfo", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Preview counterpart of GetDishTicketInfo, keyed by deposit number, deposit type and flow
        /// id.
        /// </summary>
        public APIResult GetDishTicketInfoPreview(string ch_depositno, string ch_deposittype, int int_flowid)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@ch_depositno", ch_depositno);
                par.Add("@ch_deposittype", ch_deposittype);
                par.Add("@int_flowid", int_flowid);
                ClientLogger.Info(@"exec pr_wct_m_get_dishfavinfo_preview '{0}','{1}',{2}".FormatInvariant(ch_depositno, ch_deposittype, int_flowid));
                var dishTicket = Conn.Query<DishFavTicket>("pr_wct_m_get_dishfavinfo_preview", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = dishTicket };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_dishfavinfo_preview", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Lists member cards registered to a phone for the bind screen. Each card gets its
        /// decrypted balance in amount (realamount is left as read, unlike the seccard lists) and
        /// franchisee type codes are mapped back to "WX" and "WU" as in GetMemberInfo. Iscyms3 also
        /// sends FracnchNo.
        /// </summary>
        public APIResult GetMemberInfoForBind(string phoneno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@mobile", phoneno);
               
                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"exec pr_wct_get_memberinfo_forbind '{0}','{1}'".FormatInvariant(phoneno, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"exec pr_wct_get_memberinfo_forbind '{0}'".FormatInvariant(phoneno));
                }

                var members = Conn.Query<MemberInfo>("pr_wct_get_memberinfo_forbind", par, null, true, null, CommandType.StoredProcedure).ToList();

                var wx = "";
                var wu = "";
                if (ClientContext.Current.IsFracnchisees)
                {
                    if (!string.IsNullOrEmpty(ClientContext.Current.FracnchEx))
                    {
                        wx = ClientContext.Current.FracnchEx + "X";
                        wu = ClientContext.Current.FracnchEx + "U";
                    }
                }

                members.ForEach(p =>
                {
                    decimal amount = DESHelper.MemAmountDecrypt(p.money);

                    p.amount = amount;
                    // wx and wu are always set together, so testing wx alone is enough; with no
                    // franchisee prefix both stay empty and no code is remapped.
                    if (!string.IsNullOrEmpty(wx))
                    {
                        if (p.typeno == wx)
                            p.typeno = "WX";
                        if (p.typeno == wu)
                            p.typeno = "WU";
                    }
                });

                return new APIResult() { State = true, Data = members };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_memberinfo_forbind", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Rebinds an account identity to a member through pr_wxsf_member_changebind_wct inside its
        /// own transaction: the last (code, message) row decides, "N" rolls back, anything else
        /// commits. Callers in this class pass the same number as memberno_new and memberno_old.
        /// branchno is sent only for Iscyms3, although it always appears in the logged text. Conn
        /// is closed on every exit path.
        /// </summary>
        public APIResult MemberChangeBind(string sxid, string phoneno, string shopId, string memberno_new, string memberno_old, string oper_type, string birthday, string wx_sub_openid, string branchno = "")
        {
            Conn.Close();
            Conn.Open();
            IDbTransaction tran = Conn.BeginTransaction();
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@openid", sxid);
                par.Add("@memberno_new", memberno_new);
                par.Add("@memberno_old", memberno_old);
                par.Add("@oper_type", oper_type);
                par.Add("@shopid", shopId);
                par.Add("@mobile", phoneno);
                par.Add("@var_birth", birthday);
                par.Add("@wx_sub_openid", wx_sub_openid);

                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@branchno", branchno);
                }

                // ssql only feeds the log; the procedure runs with the bound parameters, not this
                // text.
                string ssql = @"EXEC [dbo].[pr_wxsf_member_changebind_wct] @openid = '{0}',       -- varchar(100)
                                           @memberno_new = '{1}', -- varchar(20)
                                           @memberno_old = '{2}', -- varchar(20)
                                           @oper_type = '{3}',    -- varchar(1)
                                           @shopid = '{4}',       -- varchar(50)
                                           @mobile = '{5}',       -- varchar(20)
                                           @var_birth = '{6}',    -- varchar(20)
                                           @wx_sub_openid = '{7}', -- varchar(100)
										   @branchno='{8}'"
                .FormatInvariant(sxid, memberno_new, memberno_old, oper_type, shopId, phoneno, birthday, wx_sub_openid, branchno);
                ClientLogger.Info(ssql);

                var reader = Conn.ExecuteReader("pr_wxsf_member_changebind_wct", par, tran, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wxsf_member_changebind_wct 执行结果：{0}，message：{1}".FormatInvariant(retcode, retmess));
                if (retcode == "N")
                {
                    tran.Rollback();
                    return new APIResult() { State = false, Msg = retmess };
                }
                tran.Commit();
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                tran.Rollback();
                ClientLogger.Error("pr_wxsf_member_changebind_wct", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                Conn.Close();
            }
        }

        /// <summary>
        /// Lists dish-discount definitions; the page size sent is double the requested one, so
        /// pagesize 10 asks the procedure for 20 rows while the log still shows 10, with pageindex
        /// passed unchanged.
        /// </summary>
        public APIResult GetDishFavTicketDefine(int pagesize, int pageindex)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@pageIndex", pageindex);
                par.Add("@pageSize", pagesize * 2);

                ClientLogger.Info(@"exec pr_wct_get_dishfav_info {0},{1}".FormatInvariant(pageindex, pagesize));
                var dishTicketDefine = Conn.Query<FavTicketDefine>("pr_wct_get_dishfav_info", par, null, true, null, CommandType.StoredProcedure).ToList();
                return new APIResult() { State = true, Data = dishTicketDefine };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_dishfav_info", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Issues dish-discount tickets through pr_wct_m_send_disfav, stamping send_time with the
        /// current time and ch_time "0"; dates and times are forwarded as the caller's text. Rows
        /// the procedure returns are mapped to MemberInfo and become Data; no result code is
        /// examined.
        /// </summary>
        public APIResult SendDishTicket(string memberno, string dishfavno, int num, string begin, string end, string begin_time, string end_time, decimal num_buyprice, string ls_mess, string vch_branchno, string vch_ticketname)
        {
            try
            {
                string hqParm = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@as_hqflag", hqParm);
                par.Add("@dishfavno", dishfavno);
                par.Add("@begin", begin);
                par.Add("@end", end);
                par.Add("@num", num);
                par.Add("@ls_mess", ls_mess);
                par.Add("@ch_time", "0");
                par.Add("@send_time", DateTime.Now);
                par.Add("@begin_time", begin_time);
                par.Add("@end_time", end_time);
                par.Add("@num_buyprice", num_buyprice);
                par.Add("@vch_branchno", vch_branchno);
                par.Add("@vch_ticketname", vch_ticketname);
                ClientLogger.Info(@"exec pr_wct_m_send_disfav '{0}','{1}','{2}','{3}','{4}',{5},'{6}','{7}','{8}','{9}','{10}',{11},'{12}','{13}'".FormatInvariant(memberno, hqParm, dishfavno, begin, end, num, ls_mess, "0", DateTime.Now, begin_time, end_time, num_buyprice, vch_branchno, vch_ticketname));

                var members = Conn.Query<MemberInfo>("pr_wct_m_send_disfav", par, null, true, null, CommandType.StoredProcedure).ToList();
                return new APIResult() { State = true, Data = members };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_send_disfav", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Settles a point change for a member through pr_wxsf_order_dish_point_deal in a
        /// transaction, with an empty pay number, a zero amount, branch "0000" and a fixed memo
        /// text. The verdict comes back in the output parameter result: text starting with "N"
        /// rolls back and is returned as Msg; any other text commits.
        /// </summary>
        public APIResult PointDeal(string as_memberno, decimal ldec_point)
        {
            Conn.Close();
            Conn.Open();
            IDbTransaction tran = Conn.BeginTransaction();

            try
            {
                string result = "";
                // as_parm is 0 under HelperMode "3" and 1 otherwise; as_type is "4" for Iscyms3
                // and "9" for other products.
                int as_parm = (ClientContext.Current.HelperMode == "3" ? 0 : 1);
                string as_type = (ClientContext.Current.Iscyms3 ? "4" : "9");

                DynamicParameters par = new DynamicParameters();
                par.Add("@as_parm", as_parm);
                par.Add("@as_memberno", as_memberno);
                par.Add("@ch_payno", "");
                par.Add("@ldec_point", ldec_point);
                par.Add("@ldec_amt", 0);
                par.Add("@as_memo", "积分兑换抽奖一次");
                par.Add("@as_type", as_type);
                par.Add("@as_branchno", "0000");
                // The empty initial value is only a placeholder; Get reads whatever the procedure
                // set once Execute has returned. Dapper yields null for a database NULL, and
                // StartsWith then throws, which lands in the catch and rolls back.
                par.Add("@result", result, DbType.String, ParameterDirection.Output);
                ClientLogger.Info(@"exec pr_wxsf_order_dish_point_deal '{0}','{1}','',{2},0,'积分兑换抽奖一次','{3}','0000',''".FormatInvariant(as_parm, as_memberno,ldec_point,as_type));
                var r = Conn.Execute("pr_wxsf_order_dish_point_deal", par, tran, null, CommandType.StoredProcedure);
                String Res = par.Get<String>("result");
                ClientLogger.Info(@"pr_wxsf_order_dish_point_deal 执行结果：{0}".FormatInvariant(Res));
                if (Res.StartsWith("N"))
                {
                    tran.Rollback();
                    return new APIResult() { State = false, Msg = Res };
                }
                tran.Commit();
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                tran.Rollback();
                ClientLogger.Error("pr_wxsf_order_dish_point_deal", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                Conn.Close();
            }
        }
        
        /// <summary>
        /// Reads every ticket type setting with no parameters; the log line is written only after
        /// the query succeeds.
        /// </summary>
        public APIResult GetTicketTypeSetting()
        {
            try
            {
                var list = Conn.Query<TicketTypeSetting>("pr_wct_get_tickettype_info", null, null, true, null, CommandType.StoredProcedure).ToList();
                ClientLogger.Info("pr_wct_get_tickettype_info");
                return new APIResult() { State = true, Data = list };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_get_tickettype_info", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Lists member types, sending FracnchNo for Iscyms3 and no parameters otherwise, then maps
        /// the franchisee's own ch_typeno codes back to "WX" and "WU" the same way GetMemberInfo
        /// does for typeno.
        /// </summary>
        public APIResult GetMemberTypes()
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"pr_wct_get_typeinfo '{0}'".FormatInvariant(ClientContext.Current.FracnchNo));
                }
                
                var lstpwct_get_typeinfo = Conn.Query<VipTypeInfo>("pr_wct_get_typeinfo", par, null, true, null, CommandType.StoredProcedure).ToList();

                if (ClientContext.Current.IsFracnchisees)
                {
                    if (!string.IsNullOrEmpty(ClientContext.Current.FracnchEx))
                    {                        
                        var typeX = ClientContext.Current.FracnchEx + "X";                        
                        var typeU = ClientContext.Current.FracnchEx + "U";
                        foreach (var item in lstpwct_get_typeinfo)
                        {
                            if (item.ch_typeno == typeX)
                                item.ch_typeno = "WX";

                            if (item.ch_typeno == typeU)
                                item.ch_typeno = "WU";
                        }                        
                    }
                }
                
                return new APIResult() { State = true, Data = lstpwct_get_typeinfo };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wct_get_typeinfo", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Lists plus-membership types as MPlusType rows; Iscyms3 sends FracnchNo, other products
        /// send no parameters.
        /// </summary>
        public APIResult GetPlusMemberTypes()
        {
            try
            {

                DynamicParameters par = new DynamicParameters();
                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"exec pr_wct_m_get_plus_types '{0}'".FormatInvariant(ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info("pr_wct_m_get_plus_types");
                }

                var listpluType = Conn.Query<MPlusType>("pr_wct_m_get_plus_types", par, null, true, null, CommandType.StoredProcedure).ToList();
               
                return new APIResult() { State = true, Data = listpluType };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_get_plus_types", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Checks a deposit for a member with oper type "0"; the procedure's scalar must be exactly
        /// "Y", and anything else, including null, becomes State false with that value as Msg.
        /// Isplazav5 skips the check and succeeds.
        /// </summary>
        public APIResult Deposituse(string vch_memberno, string vch_depositno)
        {
            if (ClientContext.Current.Isplazav5)
            {
                return new APIResult() { State = true };
            }
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@vch_memberno", vch_memberno);
                par.Add("@vch_depositno", vch_depositno);
                par.Add("@oper_type", "0");
                ClientLogger.Info(@"exec pr_wct_check_member_deposituse '{0}','{1}','0'".FormatInvariant(vch_memberno, vch_depositno));
                var ls_result = Conn.ExecuteScalar<string>("pr_wct_check_member_deposituse", par, null, null, CommandType.StoredProcedure);
                if (ls_result != "Y")
                    return new APIResult() { State = false, Msg = ls_result };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_check_member_deposituse", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            return new APIResult() { State = true };
        }

        /// <summary>
        /// Sends cost and plusdisc for a payment to pr_wct_m_checkout_sum; as in Deposituse, only a
        /// scalar "Y" counts as success and any other value is returned as Msg.
        /// </summary>
        public APIResult PlusCheckOut(string payno, string memberno, decimal cost, decimal plusdisc, string branchno)
        {
            try
            {
                string as_hqflag = ClientContext.Current.HelperMode == "3" ? "N" : "Y";
                DynamicParameters par = new DynamicParameters();
                par.Add("@payno", payno);
                par.Add("@memberno", memberno);
                par.Add("@as_hqflag", as_hqflag);
                par.Add("@cost", cost);
                par.Add("@plusdisc", plusdisc);
                par.Add("@branchno", branchno);
                ClientLogger.Info(@"exec pr_wct_m_checkout_sum '{0}','{1}','{2}','{3}','{4}','{5}',".FormatInvariant(payno, memberno, as_hqflag, cost, plusdisc, branchno));
                var ls_result = Conn.ExecuteScalar<string>("pr_wct_m_checkout_sum", par, null, null, CommandType.StoredProcedure);
                if (ls_result != "Y")
                    return new APIResult() { State = false, Msg = ls_result };
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_checkout_sum", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Updates a member's name, birthday, sex and address. Execute returns the affected-row
        /// count; zero, or the -1 ADO.NET reports when no counts are produced, is treated as
        /// failure with a message naming the member number.
        /// </summary>
        public APIResult EditMemberInfo(string memberNo, string name, string birthday, string sex, string address)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberNo);
                par.Add("@vipname", name);
                par.Add("@var_birth", birthday);
                par.Add("@vch_sex", sex);
                par.Add("@vch_address", address);

                ClientLogger.Info(@"exec pr_wxsf_member_infoperfect_wct '{0}','{1}','{2}','{3}',{4}".FormatInvariant(memberNo, name, birthday, sex, address));
                var r = Conn.Execute("pr_wxsf_member_infoperfect_wct", par, null, null, CommandType.StoredProcedure);
                if (r <= 0) return new APIResult() { State = false, Msg = "更新线下会员" + memberNo + "资料失败" };
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_infoperfect_wct", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Calls the same procedure as EditMemberInfo with email, flavor (sent as vch_liking), id
        /// number and is_ws added, under the same row-count rule for success.
        /// </summary>
        public APIResult EditMemberInfo2(string memberNo, string name, string birthday, string sex, string address, string idNumber,string email,string flavor,Int32 is_ws)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberNo);
                par.Add("@vipname", name);
                par.Add("@var_birth", birthday);
                par.Add("@vch_sex", sex);
                par.Add("@vch_address", address);
                par.Add("@vch_email", email);
                par.Add("@vch_liking", flavor);
                par.Add("@vch_id", idNumber);
                par.Add("@is_ws", is_ws);

                ClientLogger.Info(@"exec pr_wxsf_member_infoperfect_wct '{0}','{1}','{2}','{3}',{4},'{5}','{6}','{7}','{8}'".FormatInvariant(memberNo, name, birthday, sex, address,email, flavor, idNumber, is_ws));
                var r = Conn.Execute("pr_wxsf_member_infoperfect_wct", par, null, null, CommandType.StoredProcedure);
                if (r <= 0) return new APIResult() { State = false, Msg = "更新线下会员" + memberNo + "资料失败" };
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_infoperfect_wct", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Passes a queue number, an sxid or openid and a flow id to
        /// pr_wct_queue_update_memberinfo. Unlike most methods here, success requires the code "Y":
        /// an empty result or any other code is a failure. On success WxSendMsgMgr.DoWork is called
        /// before returning, and an exception from it turns the result into State false.
        /// </summary>
        public APIResult QueueUpdateMember(string number, string sxidoropenid, string flowid)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@openid", sxidoropenid);
                par.Add("@number", number);
                par.Add("@flowid", flowid);

                ClientLogger.Info(@"exec pr_wct_queue_update_memberinfo '{0}','{1}',{2}".FormatInvariant(flowid, number, sxidoropenid));
                var reader = Conn.ExecuteReader("pr_wct_queue_update_memberinfo", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_queue_update_memberinfo 执行结果：{0}，message：{1}".FormatInvariant(retcode, retmess));
                if (retcode == "Y")
                {
                    WxSendMsgMgr.DoWork();
                    return new APIResult() { State = true };
                }
                return new APIResult() { State = false, Msg = retmess };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_queue_update_memberinfo", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Reads the first commission-situation row for a member; none gives null Data.
        /// </summary>
        public APIResult GetCommissionSituation(string memberno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                ClientLogger.Info(@"exec pr_wxsf_member_Commission_situation '{0}'".FormatInvariant(memberno));
                var listCommissionSituation = Conn.Query<CommissionSituation>("pr_wxsf_member_Commission_situation", par, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                return new APIResult() { State = true, Data = listCommissionSituation };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_Commission_situation", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        
        /// <summary>
        /// Reads the member's Consumption_etc rows as ConsumptionMemberInfo; an empty list is a
        /// success.
        /// </summary>
        public APIResult GetCommissionEtc(string memberno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                ClientLogger.Info(@"exec pr_wxsf_member_Consumption_etc '{0}'".FormatInvariant(memberno));
                var listCommissionEtc = Conn.Query<ConsumptionMemberInfo>("pr_wxsf_member_Consumption_etc", par, null, true, null, CommandType.StoredProcedure).ToList();
                return new APIResult() { State = true, Data = listCommissionEtc };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_Consumption_etc", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }
        
        /// <summary>
        /// Same shape as GetCommissionEtc, read through the unregistered-consumption procedure.
        /// </summary>
        public APIResult GetCommissionUnregistered(string memberno)
        {
            try
            {
                DynamicParameters par = new DynamicParameters();
                par.Add("@memberno", memberno);
                ClientLogger.Info(@"exec pr_wxsf_member_Consumption_unregistered'{0}'".FormatInvariant(memberno));
                var listCommission = Conn.Query<ConsumptionMemberInfo>("pr_wxsf_member_Consumption_unregistered", par, null, true, null, CommandType.StoredProcedure).ToList();
                return new APIResult() { State = true, Data = listCommission };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wxsf_member_Consumption_unregistered ", e);
                return new APIResult() { State = false, Msg = e.Message };
            }

        }

        /// <summary>
        /// Asks whether the member's type may be used at a branch. The answer is in Data, "1" when
        /// allowed and "0" when refused, while State is true on every path, an exception included;
        /// the refusal or error text travels in Msg. Isplazav5 replaces the branch with
        /// ClientContext.GetBoothId().
        /// </summary>
        public APIResult CheckTypeUse(string memberno, string branchno)
        {
            try
            {
                if (ClientContext.Current.Isplazav5)
                {
                    branchno = ClientContext.GetBoothId();
                }
                var par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@branchno", branchno);
                var reader = Conn.ExecuteReader("pr_wct_check_typeuse", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_check_typeuse 执行结果：{0}，message：{1}".FormatInvariant(retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = true, Msg = retmess, Data = "0" };                   
                }
                return new APIResult() { State = true, Data = "1" };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_check_typeuse", e);
                return new APIResult() { State = true, Msg = e.Message, Data = "0" };
            }
        }

        /// <summary>
        /// Runs pr_wct_checkout_print for a bill; its (code, message) rows are only logged, so
        /// State is true whenever no exception occurs. Isplazav5 returns success without a call.
        /// hqflag is an int here, 0 or 1, rather than "N" or "Y".
        /// </summary>
        public APIResult CheckOutPrint(string billno, string payno, string tableno, string memberno, decimal num_point, string type, string kind)
        {
            if (ClientContext.Current.Isplazav5)
            {
                return new APIResult() { State = true };
            }

            try
            {
                //type 记积分类型：1结算积分,2非结算积分

                int hqParm = ClientContext.Current.HelperMode == "3" ? 0 : 1;
                DynamicParameters par = new DynamicParameters();
                par.Add("@billno", billno);
                par.Add("@payno", payno);
                par.Add("@tableno", tableno);
                par.Add("@hqflag", hqParm);
                par.Add("@memberno", memberno);
                par.Add("@num_point", num_point);
                par.Add("@type", type);
                par.Add("@kind", kind);
                var reader = Conn.ExecuteReader("pr_wct_checkout_print", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_checkout_print '{0}','{1}','{2}','{3}','{4}',{5},'{6}','{9}' 结果：{7}:message:{8}".FormatInvariant(billno, payno, tableno, hqParm, memberno, num_point, type, retcode, retmess,kind));
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_checkout_print", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
            finally
            {
                // Closing here leaves Conn closed for the next caller whatever state the reader
                // call left it in.
                Conn.Close();
            }
        }
        
        /// <summary>
        /// Sends a deposit to pr_wct_t_mhq_deposit only when hqflag is "Y"; under HelperMode "3" it
        /// succeeds without a call. The trade number is sent as a memo text after a fixed label,
        /// and only the code "N" fails.
        /// </summary>
        public APIResult MHQDeposit(string branchno, string memberno, string vch_cardno, decimal adec_deposit, decimal adec_realamount, string pay_mode, string out_trade_no)
        {
            string as_hqflag = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

            if (as_hqflag == "N")
            {
                return new APIResult() { State = true };
            }

            try
            {
                string vch_memo = (string.Format("交易号:{0}", out_trade_no));

                DynamicParameters par = new DynamicParameters();
                par.Add("@branchno", branchno);
                par.Add("@hqflag", as_hqflag);
                par.Add("@memberno", memberno);
                par.Add("@vch_cardno", vch_cardno);
                par.Add("@adec_deposit", adec_deposit);
                par.Add("@adec_realamount", adec_realamount);
                par.Add("@pay_mode", pay_mode);
                par.Add("@vch_memo", vch_memo);

                var reader = Conn.ExecuteReader("pr_wct_t_mhq_deposit", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_t_mhq_deposit '{0}','{1}',{2},'{3}',{4},{5},'{6}','{7}' 结果：retcode:{8}:message:{9}".FormatInvariant(branchno, as_hqflag, memberno, vch_cardno, adec_deposit, adec_realamount, pay_mode, vch_memo, retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = false, Msg = retmess };
                }
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_t_mhq_deposit", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Reads the member's m_drink rows by member number and phone. The log line is written
        /// after the query, so a failing query leaves only the error entry.
        /// </summary>
        public APIResult MDrinkQuery(string memberno, string phoneno)
        {
            try
            {
                string as_hqflag = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

                var par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@vch_tel", phoneno);
                par.Add("@as_hqflag", as_hqflag);
                var lstdi = Conn.Query<m_drink>("pr_wct_m_drink_query", par, null, true, null, CommandType.StoredProcedure).ToList();
               
                ClientLogger.Info(@"exec pr_wct_m_drink_query '{0}','{1}','{2}'".FormatInvariant(memberno,phoneno,as_hqflag));
                return new APIResult() { State = true, Data = lstdi };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wct_m_drink_query", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Sends the old and new member numbers with a ticket's type, number and int_id to
        /// pr_wct_m_send_ticket_present, with no transaction; only the code "N" fails. hqflag is
        /// computed before the try block.
        /// </summary>
        public APIResult SendTicketPresent( string memberno_old, string memberno_new, string tickettype, string ticketno, string int_id)
        {
            string as_hqflag = ClientContext.Current.HelperMode == "3" ? "N" : "Y";

            try
            {
                var par = new DynamicParameters();
                par.Add("@memberno_old", memberno_old);
                par.Add("@memberno_new", memberno_new);
                par.Add("@as_hqflag", as_hqflag);
                par.Add("@vch_tickettype", tickettype);
                par.Add("@as_ticketno", ticketno);
                par.Add("@int_id", int_id);

                var reader = Conn.ExecuteReader("pr_wct_m_send_ticket_present", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_m_send_ticket_present '{0}','{1}',{2},'{3}',{4},{5}, 结果：retcode:{6}:message:{7}".FormatInvariant(memberno_old, memberno_new, as_hqflag, tickettype, ticketno, int_id, retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = false, Msg = retmess };
                }
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_m_send_ticket_present", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Reads point-change rows for a member with an empty type and zero point and amount,
        /// logging each row's num_amt and num_point. Isplazav5 gets success with no Data. ToList
        /// never returns null, so the loop runs for every row returned.
        /// </summary>
        public APIResult GetPointChange(string memberno)
        {
            if (ClientContext.Current.Isplazav5)
            {
                return new APIResult() { State = true };
            }
            try
            {
                var par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@ach_typeno", "");
                par.Add("@adec_point", 0);
                par.Add("@adec_amt", 0);
                var d_m_type_point_change = Conn.Query<t_m_type_point_change>("pr_m_get_point_change", par, null, true, null, CommandType.StoredProcedure).ToList();
               
                ClientLogger.Info(@"exec pr_m_get_point_change '{0}','',0,0".FormatInvariant(memberno));
                if(d_m_type_point_change != null)
                {
                    foreach(var item in d_m_type_point_change)
                    {
                        ClientLogger.Info(@" point_change: {0},{1}".FormatInvariant(item.num_amt, item.num_point));
                    }
                }
                return new APIResult() { State = true, Data = d_m_type_point_change };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_m_get_point_change", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Stores a parameter name, value and explanation through pr_wx_set_parameter. Rows the
        /// procedure returns are mapped to m_drink and not used; errors are logged and swallowed,
        /// so this void method gives callers no signal either way.
        /// </summary>
        public void SetParameter(string parm, string value, string explain)
        {
            try
            {
                var par = new DynamicParameters();
                par.Add("@parm", parm);
                par.Add("@value", value);
                par.Add("@explain", explain);
                var d_m_type_point_change = Conn.Query<m_drink>("pr_wx_set_parameter", par, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wx_set_parameter", ex);

            }
        }

        /// <summary>
        /// Lists secondary cards that may be bound to a phone and decrypts both balances on each
        /// card; Iscyms3 also sends FracnchNo.
        /// </summary>
        public APIResult GetCanBindSecCards(string mobile)
        {
            try
            {

                var par = new DynamicParameters();
                par.Add("@mobile", mobile);

                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"exec pr_wct_get_canbind_seccards '{0}','{1}'".FormatInvariant(mobile, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"exec pr_wct_get_canbind_seccards '{0}'".FormatInvariant(mobile));
                }
                var list = Conn.Query<MemberInfo>("pr_wct_get_canbind_seccards", par, null, true, null, CommandType.StoredProcedure).ToList();
                list.ForEach(p =>
                {
                    decimal amount = DESHelper.MemAmountDecrypt(p.money);
                    p.amount = amount;
                    p.realamount = DESHelper.MemAmountDecrypt(p.vch_realamount);
                });

                return new APIResult() { State = true, Data = list };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wct_get_canbind_seccards", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Same parameters and decryption as GetCanBindSecCards, read through the _other variant of
        /// the procedure.
        /// </summary>
        public APIResult GetBindedSeccards(string mobile)
        {
            try
            {

                var par = new DynamicParameters();
                par.Add("@mobile", mobile);
                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"exec pr_wct_get_canbind_seccards_other '{0}','{1}'".FormatInvariant(mobile, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"exec pr_wct_get_canbind_seccards_other '{0}'".FormatInvariant(mobile));
                }

                var list = Conn.Query<MemberInfo>("pr_wct_get_canbind_seccards_other", par, null, true, null, CommandType.StoredProcedure).ToList();
                list.ForEach(p =>
                {
                    decimal amount = DESHelper.MemAmountDecrypt(p.money);
                    p.amount = amount;
                    p.realamount = DESHelper.MemAmountDecrypt(p.vch_realamount);
                });

                return new APIResult() { State = true, Data = list };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wct_get_canbind_seccards_other", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Lists secondary cards by openid with both balances decrypted; Iscyms3 also sends
        /// FracnchNo.
        /// </summary>
        public APIResult GetSeccards(string openid)
        {
            try
            {

                var par = new DynamicParameters();
                par.Add("@openid", openid);

                if (ClientContext.Current.Iscyms3)
                {
                    par.Add("@franchiseesNo", ClientContext.Current.FracnchNo);
                    ClientLogger.Info(@"exec pr_wct_get_seccards '{0}','{1}'".FormatInvariant(openid, ClientContext.Current.FracnchNo));
                }
                else
                {
                    ClientLogger.Info(@"exec pr_wct_get_seccards '{0}'".FormatInvariant(openid));
                }

                var list = Conn.Query<MemberInfo>("pr_wct_get_seccards", par, null, true, null, CommandType.StoredProcedure).ToList();
                list.ForEach(p =>
                {
                    decimal amount = DESHelper.MemAmountDecrypt(p.money);
                    p.amount = amount;
                    p.realamount = DESHelper.MemAmountDecrypt(p.vch_realamount);
                });

                return new APIResult() { State = true, Data = list };
            }
            catch (Exception ex)
            {
                ClientLogger.Error("pr_wct_get_seccards", ex);
                return new APIResult() { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// Unbinds a card from an openid with no transaction; the last (code, message) row decides
        /// and only "N" fails.
        /// </summary>
        public APIResult UnBindSecCards(string memberno, string openid)
        {
            try
            {
                var par = new DynamicParameters();
                par.Add("@memberno", memberno);
                par.Add("@openid", openid);

                var reader = Conn.ExecuteReader("pr_wct_unbind_seccards", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_unbind_seccards '{0}','{1}' 结果：retcode:{2}:message:{3}".FormatInvariant(memberno, openid, retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = false, Msg = retmess };
                }
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_unbind_seccards", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Binds a card to an openid with the same result handling as UnBindSecCards.
        /// </summary>
        public APIResult BindSecCards(string memberno, string openid)
        {
            try
            {
                var par = new DynamicParameters();
                par.Add("@memberNo", memberno);
                par.Add("@openid", openid);

                var reader = Conn.ExecuteReader("pr_wct_bind_seccards", par, null, null, CommandType.StoredProcedure);
                string retcode = "";
                string retmess = "";
                while (reader.Read())
                {
                    retcode = reader.GetString(0);
                    retmess = reader.GetString(1);
                }
                reader.Close();
                ClientLogger.Info(@"pr_wct_bind_seccards '{0}','{1}' 结果：retcode:{2}:message:{3}".FormatInvariant(memberno, openid, retcode, retmess));
                if (retcode == "N")
                {
                    return new APIResult() { State = false, Msg = retmess };
                }
                return new APIResult() { State = true };
            }
            catch (Exception e)
            {
                ClientLogger.Error("pr_wct_bind_seccards", e);
                return new APIResult() { State = false, Msg = e.Message };
            }
        }

        /// <summary>
        /// Only Iscyms3 supports gathered points; other products get State false with a fixed
        /// message. The scalar result is read as an int and returned as Data, and Dapper turns a
        /// null result into 0.
        /// </summary>
        public APIResult GetMemberGatheringPoints(string memberno)
        {
            if (ClientContext.Current.Iscyms3)
            {
                try
                {
                    var par = new DynamicParameters();
                    par.Add("@memberno", memberno);
                    var reader = Conn.ExecuteScalar<int>("pr_wct_get_gatherpoints", par, null, null, CommandType.StoredProcedure);
                    return new APIResult() { State = true, Data = reader };
                }
                catch (Exception e)
                {
                    ClientLogger.Error("pr_wct_get_gatherpoints", e);
                    return new APIResult() { State = false, Msg = e.Message };
                }
            }
            else return new APIResult() { State = false, Msg = "未对接此功能" };
        }

        /// <summary>
        /// Iscyms3 only: sends member, ticket number and decpoint to
        /// pr_wct_gatheringpoints_send_ticket, with no transaction; only "N" fails, and decpoint is
        /// left out of the log line.
        /// </summary>
        public APIResult MemberGatheringPointsSendTicket(string memberno, string ticketno, int decpoint)
        {
            if (ClientContext.Current.Iscyms3)
            {
                try
                {

                    var par = new DynamicParameters();
                    par.Add("@memberno", memberno);
                    par.Add("@ticketno", ticketno);
                    par.Add("@decpoint", decpoint);
                    var reader = Conn.ExecuteReader("pr_wct_gatheringpoints_send_ticket", par, null, null, CommandType.StoredProcedure);
                    string retcode = "";
                    string retmess = "";
                    while (reader.Read())
                    {
                        retcode = reader.GetString(0);
                        retmess = reader.GetString(1);
                    }
                    reader.Close();
                    ClientLogger.Info(@"pr_wct_gatheringpoints_send_ticket '{0}','{1}' 结果：retcode:{2}:message:{3}".FormatInvariant(memberno, ticketno, retcode, retmess));
                    if (retcode == "N")
                    {
                        return new APIResult() { State = false, Msg = retmess };
                    }
                    return new APIResult() { State = true };
                }
                catch (Exception e)
                {
                    ClientLogger.Error("pr_wct_gatheringpoints_send_ticket", e);
                    return new APIResult() { State = false, Msg = e.Message };
                }
            }
            else return new APIResult() { State = false, Msg = "未对接此功能" };
        }
    }
}
