/*
 * Reads and writes member data for a point-of-sale service through one SqlHelper per instance.
 * GetMultMember finds members and attaches their balances, dish vouchers, branch spending, type
 * rules and branch-usage flags. Query turns the first exact match from GetMultMember into a
 * response and adds GetTicketsByMemberNo's tickets. SaveMemberConsume first calls
 * SavePointToMoney, then queues points, balance, count, voucher and group-buy statements, using
 * GetRealMoney for real amounts, and runs the queue once through ExcuteByTransaction. The gift
 * helpers compute top-up bonuses from rule tables sorted by threshold, either tier by tier or by
 * best rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.Core;
using JALVINO.MobilePOS.Model.ServiceModel;
using JALVINO.MobilePOS.Common;
using System.Web;
using JALVINO.Tool.DB;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using WebLibrary;
using JALVINO.MobilePOS.ServiceModel;
namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// Every query and write in this class goes through _helper. Query, QueryDepositPresent and
    /// QueryDepositFlow also use GetLock, ReleaseLock and _systemBusyMsg, which this class inherits
    /// from BaseDAL.
    /// </summary>
    public class VipMemberDAL : BaseDAL
    {
        /// <summary>
        /// Database helper shared by every method of one instance; it is set once in the
        /// constructor from the configured connection string and is not replaced afterwards.
        /// </summary>
        private SqlHelper _helper;

        public VipMemberDAL()
        {
            // In a new instance the field is still null here, so each construction creates its own
            // SqlHelper and each VipMemberDAL owns a separate helper.
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);


            }
        }

        /// <summary>
        /// 参数值为空时按空字符串处理
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object SqlValue(object value)
        {
            // Null becomes an empty string rather than DBNull, so every parameter built through
            // this helper carries a non-null value. Any other value, including zero or an existing
            // empty string, passes through unchanged.
            return value ?? string.Empty;
        }

        /// <summary>
        /// 按序号顺延代金券单号（末5位为流水号）
        /// </summary>
        private static object NextTicketNo(object first, int offset)
        {
            // Offset 0 returns the base unchanged, which is the case for the first ticket in Save.
            // A null base, meaning the numbering query returned no scalar, is also returned as it
            // is.
            if (offset == 0 || first == null)
            {
                return first;
            }
            string s = first.ToString();
            // The last five characters are read as a number, the offset is added, and the result
            // is padded back to five digits. Example: base 'S' + six digits + '00007' with offset
            // 2 gives the same prefix + '00009'. A sum above 99999 prints six digits and lengthens
            // the number. A base shorter than five characters makes Substring throw.
            return s.Substring(0, s.Length - 5) + (int.Parse(s.Substring(s.Length - 5)) + offset).ToString("D5");
        }


        /// <summary>
        /// 根据卡号 获取会员信息
        /// </summary>
        /// <param name="cardID">当isExact false时候，模糊查询，传是手机号，true时候，精确查询</param>
        /// <param name="branchNo">门店编码</param>
        /// <param name="isExact">是否精确查询，只有刷卡/扫码查询会员时候传入的才是true,其他情况，全部是false</param>
        /// <returns></returns>
        public List<VipMemberModel> GetMultMember(string cardID, string branchNo, bool isExact)
        {
            //会员字段
            string memberField = @"[vch_memberno] as Memberno,[vch_member] as Member,[ch_typeno] as Typeno,[vch_id] as Id,[dt_birthday] as Birthday,
[vch_tel] as Tel,[vch_handtel] as Handtel,[vch_address] as Address,[dt_limit] as dt_Limit,[ch_state] as State,[num_limit] as num_Limit,
[ch_cardflag] as Cardflag,[vch_cardno] as Cardno,[vch_password] as Password,[vch_operID] as OperID,[dt_operdate] as Operdate,[dt_lastupdatetime] as Lastupdatetime,
[int_basedata] as Basedata,[dt_sendtime] as Sendtime,[ch_send_branchno] as SendBranchno,[ch_upflag] as Upflag,[vch_sex] as Sex,[bth_flag] as BthFlag,[dt_build] as Build,
[ch_guestid] as Guestid,[vch_liking] as Liking,[vch_memo1] as Memo1,[vch_memo2] as Memo2,[vch_memo3] as Memo3,[ch_kind] as Kind,[vch_email] as Email,[vch_markId] as MarkId";

            // Query template with two slots: {0} takes the WHERE predicate and {1} the column
            // list, and every member lookup below reuses this shape. The column aliases match
            // VipMemberModel property names.
            string memberSql = @"SELECT  {1}
                            FROM    t_hq_m_member AS t (NOLOCK)
                            WHERE   ( {0} )";
            // Exact mode tests only the member number for equality. Fuzzy mode ORs substring LIKE
            // tests over member number, mobile, card number, ID number and name, with ISNULL
            // around the nullable columns. Example: cardID '138' in fuzzy mode returns a member
            // whose mobile contains 138 even if no other column does.
            string insql = isExact
                               ? @"vch_memberno = @cardID
                                     "
                               : @"vch_memberno LIKE '%' + @cardID + '%'
                                      OR ISNULL(vch_handtel, '') LIKE '%' + @cardID + '%'
                                      OR ISNULL(vch_cardno, '') LIKE '%' + @cardID + '%'
                                      OR ISNULL(vch_id,'') LIKE '%' + @cardID + '%'
                                      OR ISNULL(vch_member,'') LIKE '%' + @cardID + '%'";
            // Each call builds a fresh parameter array, so no SqlParameter object is shared
            // between commands. ADO.NET rejects a parameter that already belongs to another
            // command's collection.
            Func<SqlParameter[]> cardParams = () => new SqlParameter[] { new SqlParameter("@cardID", SqlValue(cardID)) };

            // String.Format places insql into {0} and memberField into {1}. cardID never enters
            // the SQL text and reaches the database only as @cardID.
            memberSql = String.Format(memberSql, insql, memberField);            
            IList<VipMemberModel> memberList = _helper.FillTable(memberSql, cardParams()).ToList<VipMemberModel>();
            // In exact mode an empty result triggers up to four more equality lookups, each only
            // when every earlier one found nothing: mobile, then card number, then ID number, then
            // member name. Example: a value equal to a member's card number but not to any member
            // number or mobile stops at the third query, and the later ones are skipped.
            if (isExact)//如果查询条件是精确查询，而在会员编码里面没找出来，则去匹配手机号
            {
                if (memberList == null || memberList.Count == 0)
                {
                    memberSql = String.Format(@"SELECT  {1}
                            FROM    t_hq_m_member AS t (NOLOCK)
                            WHERE   ( {0} )", @"ISNULL(vch_handtel, '') = @cardID
                                      ", memberField);
                    memberList = _helper.FillTable(memberSql, cardParams()).ToList<VipMemberModel>();
                }
                //如果查询条件是精确查询，而在会员编码、手机号里面没找出来，则去匹配卡号
                if (memberList == null || memberList.Count == 0)
                {
                    memberSql = String.Format(@"SELECT  {1}
                            FROM    t_hq_m_member AS t (NOLOCK)
                            WHERE   ( {0} )", @"ISNULL(vch_cardno, '') = @cardID
                                     ", memberField);
                    memberList = _helper.FillTable(memberSql, cardParams()).ToList<VipMemberModel>();
                }

                if (memberList == null || memberList.Count == 0)
                {
                    memberSql = String.Format(@"SELECT  {1}
                            FROM    t_hq_m_member AS t (NOLOCK)
                            WHERE   ( {0} )", @"ISNULL(vch_id,'') = @cardID", memberField);
                    memberList = _helper.FillTable(memberSql, cardParams()).ToList<VipMemberModel>();
                }

                if (memberList == null || memberList.Count == 0)
                {
                    // The last fallback compares the whole member name, so exact mode can return
                    // several members who share a name.
                    memberSql = String.Format(@"SELECT  {1}
                            FROM    t_hq_m_member AS t (NOLOCK)
                            WHERE   ( {0} )", @"ISNULL(vch_member,'') = @cardID", memberField);
                    memberList = _helper.FillTable(memberSql, cardParams()).ToList<VipMemberModel>();
                }
            }
            // Enrichment runs only when at least one member was found. Otherwise the method
            // returns a new empty list, not null.
            if (memberList != null && memberList.Count > 0)
            {
                // Anonymous wrapper around branchNo. Only arg.branchNo is read below, for the
                // spending sum, the deposit limit and the usage check.
                var arg = new { branchNo };
                // resultList holds the same member objects the queries returned, and the loop
                // below sets fields on them in place.
                List<VipMemberModel> resultList = memberList.ToList();
                string strmemeber = "";
                // Each member number is wrapped in quotes with embedded apostrophes doubled.
                // TrimEnd then removes the trailing comma. Example: members A1 and O'N give
                // 'A1','O''N'. The list is placed as literals into the IN clauses of the next two
                // queries.
                resultList.ForEach(x => strmemeber = strmemeber + "'" + (x.Memberno ?? "").Replace("'", "''") + "',");
                strmemeber = strmemeber.TrimEnd(",".ToArray());
                //会员余额字段
                memberSql = @" SELECT [vch_memberno] as Memberno,[vch_amount] as Amount,[vch_hangamount] as Hangamount,[num_point] as Point,[vch_operID] as OperID,[dt_operdate] as Operdate,[ch_branchno] as Branchno,[num_mcount] as Mcount,[vch_realamount] as RealAmount FROM t_hq_m_curamount (NOLOCK) where {0}";
                // Balance rows for all found members come back in one query and are matched to
                // members by Memberno inside the loop.
                memberSql = String.Format(memberSql, String.Format("vch_memberno in ({0})", strmemeber));
                IList<VipMemberCuramountModel> amountList = _helper.FillTable(memberSql).ToList<VipMemberCuramountModel>();
                //会员代金券
                memberSql = @"SELECT t1.vch_memberno AS 'MemberNo',t1.ch_ticketno AS 'TicketNo',t1.int_id,t2.vch_ticketname AS 'TicketName',t2.ch_type AS 'TickeType',t2.num_amount AS 'Amount',t3.ch_dishno AS 'DishNo',t4.vch_dishfavname AS 'DishfavName',t1.dt_end AS 'EndDate' FROM dbo.t_m_member_dishfav_detail AS t1 LEFT JOIN cybr_bt_dishfav_master AS t2 ON t2.ch_ticketno = t1.ch_ticketno LEFT JOIN dbo.cybr_bt_dishfav_ticket_detail AS t3 ON t3.ch_ticketno = t1.ch_ticketno LEFT JOIN t_m_member_dishfav AS t4 ON t4.ch_dishfavno = t1.ch_dishfavno WHERE t1.vch_memberno IN ({0}) AND t1.ch_flag='N' AND t1.dt_begin<='{1}' AND t1.dt_end>='{1}'";
                // The current time is inserted as yyyy-MM-dd HH:mm:ss text into both date bounds.
                // Only vouchers with ch_flag 'N' whose begin–end window contains this moment load.
                // The LEFT JOIN to the ticket detail table can return one row per dish for the
                // same voucher.
                memberSql = String.Format(memberSql, strmemeber, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                IList<VipDishTicketModel> dishTickets = _helper.FillTable(memberSql).ToList<VipDishTicketModel>();
                //会员消费记录
                var memberNos = resultList.Select((x, i) => new SqlParameter("@memberNo" + i, SqlValue(x.Memberno))).ToList();
                // Per-member spending sums num_pay at this branch over pay rows dated after the
                // member's dt_sendtime, grouped by member. The IN list names @memberNo0,
                // @memberNo1 and so on, built from resultList; three members give 'in
                // (@memberNo0,@memberNo1,@memberNo2)'. A member with no such rows gets no row and
                // keeps its current PayAmount.
                var payAmunt = _helper.FillTable(string.Format(@"
                                SELECT  a.vch_memberno ,
                                        SUM(num_pay) AS PayAmount
                                FROM    t_hq_m_pay a 
                                LEFT JOIN dbo.t_hq_m_member b ON a.vch_memberno = b.vch_memberno
                                WHERE   ch_branchno = @branchNo AND a.dt_operdate > b.dt_sendtime
                                and {0}
                                GROUP BY a.vch_memberno", string.Format(" a.vch_memberno in ({0})", string.Join(",", memberNos.Select(x => x.ParameterName)))),
                    new SqlParameter[] { new SqlParameter("@branchNo", SqlValue(arg.branchNo)), new SqlParameter("@cardID", SqlValue(cardID)) }.Concat(memberNos).ToArray());

                List<VipMemberCuramountModel> amoutGroup = amountList.ToList();
                memberSql = @"SELECT [ch_typeno] as Typeno,[vch_typename] as Typename,[ch_attribute] as Attribute,[ch_favourable] as Favourable,[ch_pricekind] as Pricekind,[int_discount] as Discount,[ch_projectno] as Projectno,[ch_calc] as Ch_calc,[ch_calc_type] as CalcType,[int_calc_unit] as CalcUnit,[int_backcash_rate] as BackcashRate,[int_card_baseamount] as CardBaseamount,[ch_area_flag] as AreaFlag,[dt_lastupdatetime] as Lastupdatetime,[num_level_point] as LevelPoint,[num_defamt] as Defamt,[num_point_change] as PointChange,[int_calc] as Int_calc,[ch_favourable_sn] as FavourableSn,[ch_pricekind_sn] as PricekindSn,[int_discount_sn] as DiscountSn,[ch_projectno_sn] as ProjectnoSn,[ch_area] as Area,[ch_count_present] as CountPresent,[ch_count_pointchange] as CountPointchange,[ch_count_priceoff] as CountPriceoff,[ch_count_double] as CountDouble,[ch_count_special] as CountSpecial,[ch_count_allowance] as CountAllowance,[ch_count_faviurable] as CountFaviurable FROM dbo.t_hq_m_member_type ";
                // Member types and calc rules are loaded in full, not filtered to the found
                // members, and are matched to each member later by trimmed type number.
                List<VipMemberTypeModel> memeberTypeGroup = _helper.FillTable(memberSql).ToList<VipMemberTypeModel>().ToList();
                memberSql = @"SELECT [ch_typeno] as Typeno,[ch_area_flag] as AreaFlag,[ch_calc_bth] as CalcBth,[num_calc_bthday_mul] as CalcBthdayMul,[ch_calc_bth_moth] as CalcBthMoth,[num_calc_bthmon_Mul] as CalcBthmonMul,[ch_calc_dayflag] as CalcDayflag,[ch_calc_Day] as CalcDay,[num_calc_day_mul] as CalcDayMul,[ch_calc_weekflag] as CalcWeekflag,[ch_calc_week] as CalcWeek,[num_calc_week_mul] as CalcWeekMul,[num_amount] as Amount,[int_calc] as INT_CALC,[int_calc_time] as INT_CALC_TIME,[ch_spec_calc] as SpecCalc,[dt_lastupdatetime] as Lastupdatetime,[ch_timeflag] as Timeflag,[dt_time_begin] as TimeBegin,[dt_time_end] as TimeEnd,[num_calc_timemul] as TimeSectionMul,[ch_dayflag] as Dayflag,[dt_day_begin] as DayBegin,[dt_day_end] as DayEnd,[num_calc_daymul] as DateSectionMul FROM t_hq_m_member_calc";
                List<VipMemberCalcModel> memberCalGroup = _helper.FillTable(memberSql).ToList<VipMemberCalcModel>().ToList();

                // 会员类别使用控制记录
                memberSql = @"SELECT ch_branchno AS Branchno,LTRIM(RTRIM(ch_typeno)) AS TypeNo ,ch_flag AS Flag
                            FROM t_m_member_type_use";
                // Usage-control rows for every branch. TypeNo is trimmed in SQL, so the in-memory
                // comparison below trims only the member's side.
                List<MemberTypeUseModel> typeUseGroup = _helper.FillTable(memberSql).ToList<MemberTypeUseModel>().ToList();

                decimal depositNum = new decimal(0);
                // The deposit limit is the smallest of this branch's positive num_amount values
                // and the m_max_deposit parameter, which is ignored when it equals '0.00'.
                // Example: branch limit 5000 and parameter 3000 give 3000; with only the branch
                // row, 5000.
                memberSql = " select min(num_amount) from (SELECT num_amount FROM dbo.t_m_member_branch WHERE ch_branchno = @branchNo and num_amount>0 union select vch_value as num_amount from t_m_parameter  where vch_parameter='m_max_deposit'  and vch_value!='0.00') a ";

                var maxDeposit = _helper.ExcuteForSingle(memberSql, new SqlParameter[] { new SqlParameter("@branchNo", SqlValue(arg.branchNo)) });
                // The single limit read here becomes Branch_NumLimit for every member in the list.
                depositNum = maxDeposit.TryDec();

                // Read once for all members. A missing parameter or the value '0' sets
                // IsCardNoShow to true for everyone, and any other value sets it to false.
                var isCardNoShow = _helper.ExcuteForSingle(@"SELECT vch_value FROM dbo.t_m_parameter WHERE vch_parameter = 'm_qt_unlook'");

                foreach (var item in resultList)
                {
                    // Vouchers were loaded for all members together and are split here by exact
                    // MemberNo match. A voucher joined to several dishes contributes several
                    // entries.
                    item.DishTickets = dishTickets.Where(d => d.MemberNo == item.Memberno).ToList();
                    if (isCardNoShow == null || isCardNoShow.ToString() == "0")
                    {
                        item.IsCardNoShow = true;
                    }
                    else
                    {
                        item.IsCardNoShow = false;
                    }
                    item.Branch_NumLimit = depositNum;
                    //金额和积分
                    if (amoutGroup != null && amoutGroup.Count > 0)
                    {
                        // SingleOrDefault expects at most one balance row per member number. Two
                        // rows for the same member throw here and abort the whole lookup.
                        var amountMember = amoutGroup.Where(x => x.Memberno == item.Memberno).SingleOrDefault();
                        if (amountMember != null)
                        {
                            item.MCurAmount = amountMember;
                            item.Point = amountMember.Point.TryDec();
                            // An empty hang amount reads as 0. The balance text is kept in
                            // Vch_Amount and decrypted with of_amt_decrypt into Num_Amount; an
                            // empty text gives 0 without a decrypt call.
                            item.Hungamount = string.IsNullOrEmpty(amountMember.Hangamount) ? 0 : amountMember.Hangamount.TryDec();
                            item.Vch_Amount = amountMember.Amount.TryStr();

                            if (string.IsNullOrEmpty(item.Vch_Amount))
                            {
                                item.Num_Amount = 0;
                            }
                            else
                            {
                                using (LibRequest lq = new LibRequest())
                                {
                                    item.Num_Amount = lq.of_amt_decrypt(item.Vch_Amount);
                                }
                            }

                            // The real amount follows the same pattern: the encrypted text goes
                            // into Vch_RealAmount and the decrypted value into RealAmount.
                            item.Vch_RealAmount = amountMember.RealAmount.TryStr();

                            if (string.IsNullOrEmpty(item.Vch_RealAmount))
                            {
                                item.RealAmount = 0;
                            }
                            else
                            {
                                using (LibRequest lq = new LibRequest())
                                {
                                    item.RealAmount = lq.of_amt_decrypt(item.Vch_RealAmount);
                                }
                            }

                            item.Mcount = amountMember.Mcount.TryDec();

                        }
                    }
                    //历史消费记录
                    if (payAmunt != null && payAmunt.Rows.Count > 0)
                    {
                        // DataTable.Select filter with the member number placed between quotes.
                        // The first matching row supplies PayAmount; without a match, PayAmount
                        // stays unchanged.
                        var arrPurchase = payAmunt.Select("vch_memberno = '" + item.Memberno + "'");
                        if (arrPurchase.Count() > 0)
                        {
                            item.PayAmount = arrPurchase[0]["PayAmount"].TryDec();
                        }
                    }

                    if (memeberTypeGroup != null && memeberTypeGroup.Count > 0)
                    {
                        // Type and calc rules are matched by trimmed Typeno, and the first match
                        // wins. A member whose Typeno is null makes Trim throw. The calc-rule
                        // lookup runs only when the type table has rows.
                        var memberType = memeberTypeGroup.Where(x => x.Typeno.Trim() == item.Typeno.Trim()).FirstOrDefault();
                        if (memberType != null)
                        {
                            item.MemberType = memberType.Typename.Trim();
                            item.MType = memberType;
                        }

                        var memberTypeCalc = memberCalGroup.Where(c => c.Typeno.Trim() == item.Typeno.Trim()).FirstOrDefault();
                        if (memberTypeCalc != null)
                        {
                            item.SpecCalc = memberTypeCalc.SpecCalc;
                            item.INT_CALC_TIME = memberTypeCalc.INT_CALC_TIME;
                        }
                    }

                    //会员类别控制记录
                    if (typeUseGroup != null && typeUseGroup.Count > 0)
                    {
                        // IsTrueUse is true when no usage rows exist, when no type matched, or
                        // when the type's Area is '0'. Otherwise it needs a row for this type at
                        // this branch with Flag '1'. Example: Area '1', type A, branch B: only a
                        // usage row (B, A, '1') gives true; a row for another branch gives false.
                        if (item.MType != null)
                        {
                            if (item.MType.Area.Trim() == "0")
                            {
                                item.IsTrueUse = true;
                            }
                            else
                            {
                                var r = typeUseGroup.Find(x => x.TypeNo == item.Typeno.Trim() && x.Branchno == arg.branchNo && "1" == x.Flag.Trim());
                                if (r != null)
                                {
                                    item.IsTrueUse = true;
                                }
                                else
                                {
                                    item.IsTrueUse = false;
                                }
                            }
                        }
                        else
                        {
                            item.IsTrueUse = true;
                        }
                    }
                    else
                    {
                        item.IsTrueUse = true;
                    }

                }
                // These are the objects from the first lookup, now carrying balance, voucher,
                // spending, type and usage data.
                return resultList;
            }
            else 
            {
                return new List<VipMemberModel>();
            }
        }
               
        /// <summary>
        /// 根据会员的卡号获得可以用的菜品优惠券
        /// </summary>
        /// <param name="memNo"></param>
        /// <returns></returns>
        public List<VipDishTicketModel> GetDishTicketsByMemNo(string memNo) 
        {
            // String.Format fills {0} with DateTime.Now, so the date text follows the current
            // culture's default format and SQL Server must parse it. BeginTime and EndTime come
            // back as text in style 121. Only vouchers with ch_flag 'N' are included.
            string strSql = @"SELECT t1.ch_dishfavno AS 'DishfavNo',
                                            t1.vch_memberno AS 'MemberNo',
                                            t1.ch_ticketno AS 'TicketNo',
                                            t1.int_id,t2.vch_ticketname AS 'TicketName',
                                            t2.ch_type AS 'TickeType',
                                            t2.num_amount AS 'Amount',
                                            t3.ch_dishno AS 'DishNo',
                                            t4.vch_dishfavname AS 'DishfavName',
                                            t3.vch_spec as Spec,
                                            t1.dt_end AS 'EndDate',
                                            t1.dt_begin as 'BeginDate', 
                                            CONVERT(VARCHAR(30),t1.dt_stime,121) AS 'BeginTime',
                                            CONVERT(VARCHAR(30),t1.dt_etime,121) as 'EndTime' 
                                            FROM dbo.t_m_member_dishfav_detail AS t1 
                                            LEFT JOIN cybr_bt_dishfav_master AS t2 ON t2.ch_ticketno = t1.ch_ticketno 
                                            LEFT JOIN dbo.cybr_bt_dishfav_ticket_detail AS t3 ON t3.ch_ticketno = t1.ch_ticketno 
                                            LEFT JOIN t_m_member_dishfav AS t4 ON t4.ch_dishfavno = t1.ch_dishfavno  
                                            WHERE t1.vch_memberno = @memNo 
                                            AND t1.ch_flag='N' 
                                            AND t1.dt_begin<='{0}' 
                                            AND t1.dt_end>='{0}'";
            strSql = String.Format(strSql, DateTime.Now);
            // The query returns one row per voucher–dish pair, because the LEFT JOIN to
            // cybr_bt_dishfav_ticket_detail repeats a voucher for each dish it covers.
            IList<VipDishTicketModel> dishTickets = _helper.FillTable(strSql, new SqlParameter[] { new SqlParameter("@memNo", SqlValue(memNo)) }).ToList<VipDishTicketModel>();

            //处理一张代金券选择好几个品项的情况
            var back = new List<VipDishTicketModel>();
            // Rows sharing DishfavNo, int_id and TicketNo merge into the first row seen with that
            // key. Example: two rows of one voucher, with dishes D01 (no spec) and D02 (spec L),
            // become one entry whose DishNos is [D01, D02] and whose DishNoAndSpecs is [D01,
            // D02(L)].
            foreach (var item in dishTickets)
            {
                var temp = back.FirstOrDefault(a => a.DishfavNo == item.DishfavNo && a.int_id == item.int_id && a.TicketNo == item.TicketNo);
                if (temp == null)
                {
                    // DishNo is trimmed here without a null check, while shopNo below treats a
                    // blank DishNo as ''. Spec is added to Specs only when it is not null.
                    item.DishNos.Add(item.DishNo.Trim());
                    if (item.Spec != null)
                    {
                        item.Specs.Add(item.Spec.Trim());
                    }
                    string temps = "";
                    // Each DishNoAndSpecs entry is the trimmed dish number alone, or 'dish(spec)'
                    // when the spec is not blank. Example: DishNo ' D01 ' with Spec 'L' gives
                    // 'D01(L)'.
                    var shopNo = string.IsNullOrWhiteSpace(item.DishNo) ? "" : item.DishNo.Trim();
                    if (string.IsNullOrWhiteSpace(item.Spec))
                    {
                        temps = shopNo;
                    }
                    else
                    {
                        temps = shopNo + "(" + item.Spec.Trim() + ")";
                    }
                    item.DishNoAndSpecs.Add(temps);

                    back.Add(item);
                }
                else
                {
                    // A repeat row adds its dish data to the first row's lists and is then
                    // dropped. The first row's own fields, such as Amount and EndDate, stand for
                    // the merged voucher.
                    temp.DishNos.Add(item.DishNo.Trim());
                    if (item.Spec != null)
                    {
                        temp.Specs.Add(item.Spec.Trim());
                    }
                    string temps = "";
                    var shopNo = string.IsNullOrWhiteSpace(item.DishNo) ? "" : item.DishNo.Trim();
                    if (string.IsNullOrWhiteSpace(item.Spec))
                    {
                        temps = shopNo;
                    }
                    else
                    {
                        temps = shopNo + "(" + item.Spec.Trim() + ")";
                    }
                    temp.DishNoAndSpecs.Add(temps);
                }
            }

            // Entries keep the order in which each key first appeared in the query result.
            return back;
        }

        public IList<VipMemberCalcModel> GetAllMemberCalc(string filter)
        {
            // Every calc row is loaded first; any filtering happens in memory, not in SQL.
            IList<VipMemberCalcModel> list = _helper.FillTable(@"SELECT [ch_typeno] as Typeno,[ch_area_flag] as AreaFlag,[ch_calc_bth] as CalcBth,[num_calc_bthday_mul] as CalcBthdayMul,[ch_calc_bth_moth] as CalcBthMoth,[num_calc_bthmon_Mul] as CalcBthmonMul,[ch_calc_dayflag] as CalcDayflag,[ch_calc_Day] as CalcDay,[num_calc_day_mul] as CalcDayMul,[ch_calc_weekflag] as CalcWeekflag,[ch_calc_week] as CalcWeek,[num_calc_week_mul] as CalcWeekMul,[num_amount] as Amount,[int_calc] as INT_CALC,[int_calc_time] as INT_CALC_TIME,[ch_spec_calc] as SpecCalc,[dt_lastupdatetime] as Lastupdatetime,[ch_timeflag] as Timeflag,[dt_time_begin] as TimeBegin,[dt_time_end] as TimeEnd,[num_calc_timemul] as TimeSectionMul,[ch_dayflag] as Dayflag,[dt_day_begin] as DayBegin,[dt_day_end] as DayEnd FROM [t_hq_m_member_calc]").ToList<VipMemberCalcModel>();
            // An empty filter returns every row. Otherwise a row stays when Typeno or AreaFlag
            // contains the filter as a case-sensitive substring, and null columns never match.
            // Example: filter '01' keeps types '001' and '010'. A null filter is not equal to ''
            // and reaches Contains, which throws ArgumentNullException.
            if (filter != "")
            {
                list = list.Where(x => (x.Typeno != null && x.Typeno.Contains(filter)) || (x.AreaFlag != null && x.AreaFlag.Contains(filter))).ToList();
            }
            return list;

        }

        public object Getpoint(string Branchno, string Memberno, string Payno)
        {
            // Returns the raw scalar num_point of the ch_type '2' row for this pay number, branch
            // and member, without conversion. SaveMemberConsume runs the same query inline when
            // reversing a sale.
            object id = _helper.ExcuteForSingle("SELECT num_point From t_hq_m_point  WHERE ch_payno = @ch_payno AND ch_branchno = @ch_branchno AND vch_memberno = @vch_memberno and ch_type = '2'",
                new SqlParameter[] {
                    new SqlParameter("@ch_payno", SqlValue(Payno)),
                    new SqlParameter("@ch_branchno", SqlValue(Branchno)),
                    new SqlParameter("@vch_memberno", SqlValue(Memberno))
                });


            return id;

        }

        /// <summary>
        /// 某类别会员可以计量菜品设置
        /// </summary>
        /// <param name="memberTypeNo"></param>
        /// <returns></returns>
        public IList<VipMemberDishCountModel> GetDishesCountSettingByMemberType(string memberTypeNo)
        {
            //查出所有的菜品
            string strSql = @"SELECT   ch_typeno  AS MemberTypeNo,
                            ch_dishno AS DishNo,
                            vch_spec AS Spec,
                            CASE WHEN ch_countflag  = 'y' THEN 1 ELSE 0 END AS IsCounting,
                            num_count AS CountNum,
                            CASE WHEN ch_changeflag = 'y' THEN 1 ELSE 0 END AS IsExchanging,
                            num_change AS ExchangeNum FROM t_m_member_type_countdish WHERE ch_typeno = @ch_typeno";
            // memberTypeNo is passed directly instead of through SqlValue, so a null type number
            // leaves the parameter value null. The CASE expressions turn 'y' flags into 1 and
            // anything else, including null, into 0.
            IList<VipMemberDishCountModel> data = _helper.FillTable(strSql, new SqlParameter[] { new SqlParameter("@ch_typeno", memberTypeNo) }).ToList<VipMemberDishCountModel>();

            return data;
        }

        /// <summary>
        /// 保存会员涉及的信息
        /// </summary>
        /// <param name="consumeParameter">保存会员支付关联的信息参数对象</param>
        /// <param name="errMsg">保存会员支付异常的错误信息</param>
        /// <returns></returns>
        public bool SaveMemberConsume(ref SaveMemberConsumeParameterModel consumeParameter, ref string errMsg)
        {
            // sbLog collects step markers and wxMsg2 collects the SQL text of each queued points
            // statement. Both are written to the debug log only after the batch succeeds.
            var sbLog = "";
            string wxMsg2 = "";
            var isSuccess = true;
            // Statements added to sqlList run only at the end, in one ExcuteByTransaction call.
            // Reads, and the few direct writes made along the way, execute immediately.
            List<DataModel> sqlList = new List<DataModel>();
            // Balance, points, counts, member tickets and the usage log all need ConsumeMember.
            // Without it, only the group-buy ticket and dish voucher sections below add
            // statements.
            if (consumeParameter.ConsumeMember != null)
            {
                sbLog += "第一步|";
                //执行积分转储值
                var memberPayModel = consumeParameter.PayCards.ToList().Find(x => x.StatusModel != null);
                if (memberPayModel != null)
                {
                    sbLog += "第二步|";
                    var memberModel = new VipMemberModel() { Memberno = consumeParameter.ConsumeMember.Memberno, Computer = consumeParameter.ConsumeMember.Computer, Cardno = consumeParameter.ConsumeMember.Cardno };
                    // SavePointToMoney runs its own ExcuteByTransaction call. The converted
                    // balance is therefore stored before the server balance is read below, and it
                    // stays stored even if this method later returns false.
                    bool result = SavePointToMoney(ref memberModel, memberPayModel.StatusModel, ref errMsg);
                    if (!result)
                    {
                        errMsg += "\r\n 积分转储值付款失败！";
                        return false;
                    }
                }

                //获取会员服务端余额
                var consumeMemberNo = consumeParameter.ConsumeMember.Memberno;
                sbLog += "第三步|";
                // The balance row is read from the database instead of taken from ConsumeMember,
                // so the checks below use current stored values.
                var serverMemMoney = _helper.FillTable(@"select [vch_memberno] as Memberno
      ,[vch_amount] as Amount
      ,[vch_hangamount] as Hangamount
      ,[num_point] as Point
      ,[vch_operID] as OperID
      ,[dt_operdate] as Operdate
      ,[ch_branchno] as Branchno
      ,[num_mcount] as Mcount
      ,[vch_realamount] as RealAmount from t_hq_m_curamount where vch_memberno = @vch_memberno", new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)) }).ToList<VipMemberCuramountModel>();
                VipMemberCuramountModel memberAmount = new VipMemberCuramountModel();
                // When no balance row exists, a zero balance is built and inserted at once with
                // Excute, outside the final batch. memberAmount then stands in for that row.
                // Hangamount is not set before the insert.
                if (serverMemMoney == null || serverMemMoney.Count == 0)//如果数据库没有会员余额数据，则添加一份
                {
                    sbLog += "第四1步|";
                    memberAmount = new VipMemberCuramountModel();
                    memberAmount.Branchno = consumeParameter.BranchNo;
                    memberAmount.Memberno = consumeMemberNo;
                    sbLog += "第五2步|";
                    memberAmount.Amount = EVMETORCommunicateEncrypt.EncryptAmount(0);
                    memberAmount.RealAmount = EVMETORCommunicateEncrypt.EncryptAmount(0);
                    memberAmount.Operdate = DateTime.Now;
                    memberAmount.OperID = consumeParameter.OperId;
                    memberAmount.Mcount = 0;
                    memberAmount.Point = 0;
                    sbLog += "第六步|";
                    _helper.Excute("INSERT INTO [t_hq_m_curamount]([vch_memberno],[vch_amount],[vch_hangamount],[num_point],[vch_operID],[dt_operdate],[ch_branchno],[num_mcount],[vch_realamount]) VALUES(@vch_memberno,@vch_amount,@vch_hangamount,@num_point,@vch_operID,@dt_operdate,@ch_branchno,@num_mcount,@vch_realamount)",
                        new SqlParameter[] {
                        new SqlParameter("@vch_memberno", memberAmount.Memberno) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@vch_amount", memberAmount.Amount) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@vch_hangamount", memberAmount.Hangamount) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@num_point", memberAmount.Point) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@vch_operID", memberAmount.OperID) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@dt_operdate", memberAmount.Operdate) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@ch_branchno", memberAmount.Branchno) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@num_mcount", memberAmount.Mcount) { Size = 20, SqlDbType = SqlDbType.VarChar },
                        new SqlParameter("@vch_realamount", memberAmount.RealAmount) { Size = 20, SqlDbType = SqlDbType.VarChar }
                        });
                }
                else
                {
                    sbLog += "第四2步|";
                    // When several balance rows exist, only the first is used.
                    memberAmount = serverMemMoney[0];
                }

                //计算积分 
                var addPointSql = string.Empty;

                // SaleType 'T' is handled as a reversal: points recorded for OldPayNo are negated
                // instead of new points being added.
                if (consumeParameter.SaleType == "T")
                {
                    sbLog += "第七1步|";
                    var oldPoint = _helper.ExcuteForSingle("SELECT num_point From t_hq_m_point  WHERE ch_payno = @ch_payno AND ch_branchno = @ch_branchno AND vch_memberno = @vch_memberno and ch_type = '2'",
                        new SqlParameter[] {
                            new SqlParameter("@ch_payno", SqlValue(consumeParameter.OldPayNo)),
                            new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                            new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo))
                        });

                    // Example: the original pay earned 12 points, so Score becomes -12, and the
                    // INSERT…SELECT copies the old ch_type '2' rows with num_point negated under
                    // the current PayNo. No old row, or a value of zero, queues nothing.
                    if (oldPoint.TryDec() != 0)
                    {
                        sbLog += "第八步|";
                        consumeParameter.Score = -oldPoint.TryDec();

                        var memo = "退单";
                        // With ExceptionDataFlag 'Y', in any case, the memo changes and PayNo is
                        // overwritten with OldPayNo. This statement and every later one in the
                        // call then use the old pay number.
                        if (!string.IsNullOrEmpty(consumeParameter.ExceptionDataFlag) && consumeParameter.ExceptionDataFlag.ToUpper().Equals("Y"))
                        {
                            memo = "门店异常退出单据回滚";
                            consumeParameter.PayNo = consumeParameter.OldPayNo;
                        }

                        addPointSql = @"Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno,flow_amt ) 
                        SELECT @vch_memberno,2,@ch_payno,-num_point,@vch_memo,@vch_operID,@dt_operdate,@ch_branchno,@flow_amt FROM t_hq_m_point
                        WHERE ch_payno = @old_payno AND ch_branchno = @ch_branchno AND vch_memberno = @vch_memberno and ch_type = '2' ";

                        sqlList.Add(new DataModel()
                        {
                            SqlString = addPointSql,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                new SqlParameter("@vch_memo", SqlValue(memo)),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                new SqlParameter("@flow_amt", SqlValue(consumeParameter.FlowAmt)),
                                new SqlParameter("@old_payno", SqlValue(consumeParameter.OldPayNo))
                            }
                        });
                        wxMsg2 += addPointSql;
                    }
                }
                else
                {
                    sbLog += "第七2步|";
                    // A normal sale queues one points row carrying Score, and only when Score is
                    // not zero.
                    if (consumeParameter.Score != 0)
                    {
                        sbLog += "第九步|";
                        addPointSql = "Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno ,flow_amt) Values ( @vch_memberno , '2' , @ch_payno ,@num_point , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno,@flow_amt )  ";
                        sqlList.Add(new DataModel()
                        {
                            SqlString = addPointSql,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                new SqlParameter("@num_point", SqlValue(consumeParameter.Score)),
                                new SqlParameter("@vch_memo", ""),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                new SqlParameter("@flow_amt", SqlValue(consumeParameter.FlowAmt))
                            }
                        });
                        wxMsg2 += addPointSql;
                        
                    }
                    else
                    {
                        sbLog += "[会员消费无微信推送消息]第一步||";
                    }
                }

                sbLog += "第十步|";
                // person_amountmode selects the GetRealMoney mode; a missing or empty value falls
                // back to '1'.
                var personAmountMode = _helper.ExcuteForSingle("SELECT vch_value FROM t_hq_m_parameter where vch_parameter = 'person_amountmode' ");
                if (personAmountMode == null || personAmountMode.ToString() == "")
                {
                    personAmountMode = "1";
                }
                //计算余额
                sbLog += "第十一步|";
                // Only pay cards whose PayMember.Memberno equals the consuming member are charged
                // here. A card with a null PayMember or a null Memberno throws inside FindAll.
                var memberPayList = consumeParameter.PayCards.ToList().FindAll(c => c.PayMember.Memberno.Equals(consumeMemberNo));
                var remainYEMoney = new decimal(0);//剩余的余额
                var remainRealMoney = new decimal(0);//用来存储剩余的实额
                sbLog += "第十二2步|";
                // Both running totals start from the decrypted server values. remainYEMoney is
                // reduced card by card, and remainRealMoney is recomputed after each card.
                remainYEMoney = EVMETORCommunicateEncrypt.DecryptAmount(memberAmount.Amount);
                remainRealMoney = EVMETORCommunicateEncrypt.DecryptAmount(memberAmount.RealAmount);

                if (memberPayList != null && memberPayList.Count > 0)
                {
                    sbLog += "第十三步|";
                    // Deposit history is read newest first (int_flowID descending) for modes '1',
                    // '2', '5' and '9', skipping rows whose memo is '保本金额'. GetRealMoney walks the
                    // rows in this order.
                    var dtDeposit = _helper.FillTable("SELECT * FROM t_hq_m_deposit WHERE vch_memberno = @vch_memberno AND ch_deposit_mode IN ('1','2','5','9') and ISNULL( vch_memo,'') != '保本金额'  order by int_flowID desc",
                        new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)) });
                    sbLog += "第十四步|";
                    for (var i = 0; i < memberPayList.Count; i++)
                    {
                        var payModel = memberPayList[i];
                        // Basedata is a floor that payments cannot touch. Example: balance 100,
                        // Basedata 20, card pays 90: 80 < 90, so the call fails with a message
                        // naming the balance and the floor. A payment of 70 passes and leaves 30.
                        // Returning false here runs none of the queued statements.
                        if ((remainYEMoney - consumeParameter.ConsumeMember.Basedata.TryDec()) < payModel.PayAmount)
                        {
                            errMsg = string.Format("充值卡号:{0}的余额不足,当前余额为:{1}", payModel.PayMember.Memberno, remainYEMoney.ToString("0.00"));
                            if (consumeParameter.ConsumeMember.Basedata.TryDec() > 0)
                                errMsg += ",保本金额为:" + consumeParameter.ConsumeMember.Basedata.TryDec().ToString("0.00");
                            errMsg += ",付款" + payModel.PayAmount.ToString("0.00") + "失败!";
                            return false;
                        }

                        remainYEMoney = remainYEMoney - payModel.PayAmount;
                        if (dtDeposit != null && dtDeposit.Rows.Count > 0)
                        {
                            // Real amount = Basedata + the real share of the spendable remainder.
                            // Example: remainder 150, Basedata 0, history newest first (100
                            // deposited, 80 real) then (200, 150), mode '1': 80 + 50 × 150/200 =
                            // 117.5. Without any history, remainRealMoney keeps its previous
                            // value.
                            remainRealMoney = consumeParameter.ConsumeMember.Basedata.TryDec() +
                                   GetRealMoney(dtDeposit, remainYEMoney - consumeParameter.ConsumeMember.Basedata.TryDec(), personAmountMode.ToString());
                        }
                        var saveMemberMather = "insert into t_hq_m_member_log ( vch_memberno , vch_matter , vch_memo , vch_operID , dt_operdate , ch_branchno ) values ( @vch_memberno , '付款' , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno ) ";
                        // dt_operdate is now plus i seconds, so the log and pay rows of cards 0, 1
                        // and 2 carry successive timestamps in the order the cards were charged.
                        sqlList.Add(new DataModel()
                        {
                            SqlString = saveMemberMather,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@vch_memo", string.Format("单号:{0} 金额:{1} 余额:{2} 实额:{3}", consumeParameter.PayNo, payModel.PayAmount, remainYEMoney, remainRealMoney.ToString("0.00"))),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(i).ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo))
                            }
                        });

                        //新增一条付款方式
                        var ylPrcie = consumeParameter.ConsumeMember.RealAmount - remainRealMoney;
                        // ylPrcie is the drop in real amount caused by this card.
                        // ConsumeMember.RealAmount then moves to the new value, so the next card
                        // measures only its own drop. Example: 117.5 before and 90 after: this
                        // card records 27.5 as num_realamount, and the next starts from 90. The
                        // card's PayRealyAmt receives the same figure.
                        consumeParameter.ConsumeMember.RealAmount = remainRealMoney;
                        payModel.PayRealyAmt = ylPrcie;

                        string saveMemberPay = @"INSERT INTO t_hq_m_pay ( vch_memberno , ch_payno , ch_paymodeno , num_pay , vch_operID , 
                        dt_operdate , int_checkflow , ch_branchno , ch_memo , vch_cardno , num_amount,num_realamount) VALUES
                        ( @vch_memberno , @ch_payno , '02' , @num_pay , @vch_operID , @dt_operdate, 1 , @ch_branchno , @ch_memo , null , @num_amount,@num_realamount ) ";

                        sqlList.Add(new DataModel()
                        {
                            SqlString = saveMemberPay,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                new SqlParameter("@num_pay", SqlValue(payModel.PayAmount)),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(i).ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                new SqlParameter("@ch_memo", SqlValue(payModel.Memo)),
                                new SqlParameter("@num_amount", SqlValue(payModel.PayAmount)),
                                new SqlParameter("@num_realamount", SqlValue(ylPrcie))
                            }
                        });
                    }
                }

                // 积分换菜品扣减余额
                if (consumeParameter.SaleType == "T")
                {
                    sbLog += "第十五步|";
                    // On a reversal, the first checkout detail with PayModeNo 'Z3' has its
                    // RealAmount taken off the remaining balance. It is logged and paid like a
                    // card payment but skips the floor check. A detail with a null PayModeNo
                    // checked before it throws in Equals.
                    var returnPoint = consumeParameter.Checkout.Details.FirstOrDefault(d => d.PayModeNo.Equals("Z3"));
                    if (returnPoint != null)
                    {
                        sbLog += "第十六步|";
                        var dtDeposit = _helper.FillTable("SELECT * FROM t_hq_m_deposit WHERE vch_memberno = @vch_memberno AND ch_deposit_mode IN ('1','2','5','9') and ISNULL( vch_memo,'') != '保本金额'  order by int_flowID desc",
                            new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)) });
                        remainYEMoney = remainYEMoney - returnPoint.RealAmount;
                        if (dtDeposit != null && dtDeposit.Rows.Count > 0)
                        {
                            remainRealMoney = consumeParameter.ConsumeMember.Basedata.TryDec() +
                                   GetRealMoney(dtDeposit, remainYEMoney - consumeParameter.ConsumeMember.Basedata.TryDec(), personAmountMode.ToString());
                            sbLog += "第十七步|";
                        }
                        var saveMemberMather = "insert into t_hq_m_member_log ( vch_memberno , vch_matter , vch_memo , vch_operID , dt_operdate , ch_branchno ) values ( @vch_memberno , '付款' , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno ) ";
                        sqlList.Add(new DataModel()
                        {
                            SqlString = saveMemberMather,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@vch_memo", string.Format("积分转储值退款:{0}，单号:{1} 金额:{2} 余额:{3} 实额:{4}", returnPoint.Memo, consumeParameter.PayNo, returnPoint.RealAmount, remainYEMoney, remainRealMoney.ToString("0.00"))),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo))
                            }
                        });

                        //插入一条付款方式

                        var ylPrcie = consumeParameter.ConsumeMember.RealAmount - remainRealMoney;

                        // Unlike the card loop, this entry does not move ConsumeMember.RealAmount;
                        // ylPrcie is measured against its current value.
                        string saveMemberPay = @"INSERT INTO t_hq_m_pay ( vch_memberno , ch_payno , ch_paymodeno , num_pay , vch_operID , 
                        dt_operdate , int_checkflow , ch_branchno , ch_memo , vch_cardno , num_amount,num_realamount) VALUES
                        ( @vch_memberno , @ch_payno , '02' , @num_pay , @vch_operID , @dt_operdate, 1 , @ch_branchno , @ch_memo , null , @num_amount,@num_realamount ) ";

                        sqlList.Add(new DataModel()
                        {
                            SqlString = saveMemberPay,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                new SqlParameter("@num_pay", SqlValue(returnPoint.RealAmount)),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                new SqlParameter("@ch_memo", "积分转储值退款:" + returnPoint.Memo),
                                new SqlParameter("@num_amount", SqlValue(returnPoint.RealAmount)),
                                new SqlParameter("@num_realamount", SqlValue(ylPrcie))
                            }
                        });
                    }

                }

                string reMoney = "";
                string enRemainRealMoney = "";
                sbLog += "第十八2步|";
                // The balance is encrypted unrounded, while the real amount is first rounded to
                // two places. Math.Round on a decimal rounds halves to even: 117.505 becomes
                // 117.50 and 117.515 becomes 117.52.
                reMoney = EVMETORCommunicateEncrypt.EncryptAmount(remainYEMoney);
                enRemainRealMoney = EVMETORCommunicateEncrypt.EncryptAmount(Math.Round(remainRealMoney, 2));

                // jifen totals the points this call consumes: reversed ledger rows on a refund, or
                // point-dish points on a sale. It is subtracted from Score for the final point
                // change and for the upgrade check.
                decimal jifen = 0;




                if (consumeParameter.SaleType == "T")
                {
                    //退款退积分
                    sbLog += "第十九步|";
                    // On a reversal, each ch_type '4' row of the original pay is re-inserted with
                    // num_point negated under the current PayNo, and its value is added to jifen.
                    var point = _helper.FillTable("select * from t_hq_m_point where vch_memberno = @vch_memberno and ch_payno = @ch_payno and ch_branchno = @ch_branchno  and ch_type = '4'",
                        new SqlParameter[] {
                            new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                            new SqlParameter("@ch_payno", SqlValue(consumeParameter.OldPayNo)),
                            new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo))
                        });
                    if (point != null && point.Rows.Count > 0)
                    {
                        for (int i = 0; i < point.Rows.Count; i++)
                        {
                            var p = point.Rows[i];
                            jifen += p["num_point"].TryDec();
                            var tuimemo = "退单";
                            if (!string.IsNullOrEmpty(consumeParameter.ExceptionDataFlag) && consumeParameter.ExceptionDataFlag.ToUpper().Equals("Y"))
                            {
                                tuimemo = "门店异常退出单据回滚";
                                // The same ExceptionDataFlag switch as before applies: PayNo
                                // becomes OldPayNo again for each row.
                                consumeParameter.PayNo = consumeParameter.OldPayNo;
                            }
                            var pointsql = "Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno ,vch_cardno ) Values ( @vch_memberno , '4' , @ch_payno ,@num_point , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno ,@vch_cardno)  ";
                            // Each reversed row is dated i seconds before now: row 0 gets now, row
                            // 1 one second earlier, and so on.
                            sqlList.Add(new DataModel()
                            {
                                SqlString = pointsql,
                                Parameters = new SqlParameter[] {
                                    new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                    new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                    new SqlParameter("@num_point", SqlValue(-p["num_point"].TryDec())),
                                    new SqlParameter("@vch_memo", SqlValue(tuimemo)),
                                    new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                    new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(-i).ToString("yyyy-MM-dd HH:mm:ss")),
                                    new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                    new SqlParameter("@vch_cardno", SqlValue(consumeParameter.ConsumeMember.Cardno))
                                }
                            });
                            wxMsg2 += pointsql;
                        }
                    }
                }
                else
                {
                    sbLog += "第二十步|";
                    // Point-dish redemptions collapse into one ch_type '4' row: points are summed
                    // into jifen, the negated total goes into pointTotal, and gift numbers are
                    // joined in brackets.
                    if (consumeParameter.PointDishs.Count > 0)
                    {
                        sbLog += "第二十一步|";
                        //小计
                        int i = 1;

                        string giftNos = "";
                        decimal pointTotal = 0.00M;

                        foreach (var item in consumeParameter.PointDishs)
                        {
                            jifen += item.TotalPoint.TryDec();

                            giftNos += "," + item.Giftno;
                            pointTotal += -item.TotalPoint;
                            i++;
                        }

                        // Example: gifts G1 and G2 worth 30 and 20 points give jifen 50,
                        // pointTotal -50 and the memo suffix '[G1,G2]'. The counter i ends at 3,
                        // so the row is dated three seconds before now.
                        giftNos = "[" + giftNos.TrimStart(',') + "]";

                        var pointsql = "Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno ,vch_cardno) Values ( @vch_memberno , '4' , @ch_payno ,@num_point , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno ,@vch_cardno)  ";
                        sqlList.Add(new DataModel()
                        {
                            SqlString = pointsql,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                new SqlParameter("@num_point", SqlValue(pointTotal)),
                                new SqlParameter("@vch_memo", "积分换品项" + giftNos),
                                new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(-i).ToString("yyyy-MM-dd HH:mm:ss")),
                                new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                new SqlParameter("@vch_cardno", SqlValue(consumeParameter.ConsumeMember.Cardno))
                            }
                        });
                        wxMsg2 += pointsql;
                    }

                    //积分不够则不能付款
                    if (jifen > 0)
                    {
                        // This check runs only when some points are consumed: stored points below
                        // jifen fail the sale. Example: 40 stored and 50 needed returns false
                        // before any queued statement runs.
                        if (memberAmount.Point < jifen && consumeParameter.SaleType != "T")
                        {
                            errMsg = string.Format("会员:{0}的积分不足,当前剩余积分为:{1},请重新刷卡重新选择积分换项！", memberAmount.Memberno, memberAmount.Point);
                            return false;
                        }
                    }
                }


                //保存会员升级
                decimal levelPoint = 0;
                // 保存会员类型
                var assignTypeNoStr = string.IsNullOrEmpty(consumeParameter.ConsumeMember.Typeno) ? "" : consumeParameter.ConsumeMember.Typeno.Trim();
                // Automatic upgrade runs only when auto_member_up is '1'. The projected total is
                // stored points + Score − jifen; example: 500 + 60 − 100 = 460.
                var memberType = _helper.ExcuteForSingle("SELECT vch_value FROM t_hq_m_parameter WHERE vch_parameter = 'auto_member_up'");
                if (memberType != null && memberType.ToString() == "1")
                {
                    sbLog += "第二十二步|";
                    //需要计算积分
                    decimal allPoint = memberAmount.Point.TryDec() + consumeParameter.Score - jifen;
                    //如果有升级的会员卡类型，则去比较是否需要升级
                    // 升级时  需要按会员属性，只能升级为对应属性的类型
                    string upgradePointSql = @"SELECT ch_uptypeno, num_level_point  FROM dbo.t_hq_m_member_type WHERE ch_attribute = @ch_attribute AND ch_typeno = @ch_typeno ";

                    // Candidate rows are the member's own current type with the same attribute.
                    // ch_uptypeno names the target type and num_level_point the threshold.
                    var memberTypes = _helper.FillTable(upgradePointSql, new SqlParameter[] {
                        new SqlParameter("@ch_attribute", SqlValue(consumeParameter.ConsumeMember.MType.Attribute.ToString())),
                        new SqlParameter("@ch_typeno", SqlValue(assignTypeNoStr))
                    });
                    if (memberTypes != null && memberTypes.Rows.Count > 0)
                    {
                        sbLog += "第二十三步|";
                        foreach (DataRow dr in memberTypes.Rows)
                        {
                            string valUpTypeno = dr.IsNull("ch_uptypeno") ? "" : dr["ch_uptypeno"].ToString();
                            decimal numPoint = dr["num_level_point"].ToString().TryDec();
                            // An upgrade needs a non-empty target, a positive threshold and a
                            // threshold no higher than the projected total. Example: projected 460
                            // with threshold 400 upgrades; threshold 500, or 0, does not. The
                            // break means only the first qualifying row is applied.
                            if (!string.IsNullOrEmpty(valUpTypeno.Trim()) && numPoint > 0 && numPoint <= allPoint)
                            {
                                sqlList.Add(new DataModel()
                                {
                                    SqlString = "UPDATE t_hq_m_member SET ch_typeno = @ch_typeno WHERE vch_memberno = @vch_memberno",
                                    Parameters = new SqlParameter[] {
                                        new SqlParameter("@ch_typeno", SqlValue(valUpTypeno)),
                                        new SqlParameter("@vch_memberno", SqlValue(consumeParameter.ConsumeMember.Memberno))
                                    }
                                });
                                // With uptype_point '1', the threshold is also deducted as a
                                // ch_type '9' row dated one second before now. levelPoint carries
                                // that deduction into the final point change.
                                var uptypePoint = _helper.ExcuteForSingle("SELECT vch_value FROM t_m_parameter WHERE vch_parameter = 'uptype_point'");
                                if (uptypePoint != null && uptypePoint.ToString().Equals("1"))
                                {
                                    levelPoint = numPoint;
                                    addPointSql = "Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno ,vch_cardno) Values ( @vch_memberno , '9' , @ch_payno ,@num_point , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno ,@vch_cardno)  ";
                                    sqlList.Add(new DataModel()
                                    {
                                        SqlString = addPointSql,
                                        Parameters = new SqlParameter[] {
                                            new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                            new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)),
                                            new SqlParameter("@num_point", SqlValue(-levelPoint)),
                                            new SqlParameter("@vch_memo", "升级扣积分"),
                                            new SqlParameter("@vch_operID", SqlValue(consumeParameter.OperId)),
                                            new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss")),
                                            new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                                            new SqlParameter("@vch_cardno", SqlValue(consumeParameter.ConsumeMember.Cardno))
                                        }
                                    });
                                    wxMsg2 += addPointSql;
                                }
                                break;
                            }
                        }
                    }
                }

                //先按消费的处理
                string chType = "2";
                {
                    //计算计量次数(
                    string sqlSearchCount = "select count(1) from t_hq_m_count where vch_memberno = @vch_memberno";
                    // Count history is seeded when the member has no t_hq_m_count rows yet. In
                    // that case the num_mcount stored on the balance row is read next.
                    var countHis = _helper.ExcuteForSingle(sqlSearchCount, new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)) }).TryInt();
                    if (countHis == 0)//说明没有NYPOSSERVER顾客计量累计的数据，由于计量结算目前在云系统上结算统计，因此要考虑计量使用的初始量在NYPOSSERVER顾客表历史数据的插进计量累计表
                    {
                        sqlSearchCount = "SELECT num_mcount FROM  t_hq_m_curamount WHERE vch_memberno = @vch_memberno";
                        countHis = _helper.ExcuteForSingle(sqlSearchCount, new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)) }).TryInt();
                        if (countHis > 0)//如果顾客计量内容有数据，则插入会员计量累计表
                        {
                            // A positive stored count is queued as one opening ch_type 5 row
                            // carrying that amount, with operator and branch '0000', the member
                            // number also used as card number, and flow_amt 0.
                            sqlSearchCount = "INSERT INTO [t_hq_m_count] ([vch_memberno],[ch_type],[ch_payno],[num_mcount],[vch_memo],[vch_operID],[dt_operdate],[ch_branchno],[vch_cardno],[flow_amt]) "
                                 + "Values ( @vch_memberno , 5 , '' ,@num_mcount , '历史计量记录' , '0000' , GetDate() , '0000' , @vch_memberno,0 ) ";
                            sqlList.Add(new DataModel()
                            {
                                SqlString = sqlSearchCount,
                                Parameters = new SqlParameter[] {
                                    new SqlParameter("@vch_memberno", SqlValue(consumeMemberNo)),
                                    new SqlParameter("@num_mcount", SqlValue(countHis))
                                }
                            });
                        }
                    }
                    chType = "2";
                    //记录菜品计量
                    decimal countFlowAmt = 0;
                    decimal countMcount = 0;
                    // Count entries come from the order dishes of every table. Dishes with an
                    // empty ChMcountflag, or with any flag other than 'C' or 'Y', are skipped.
                    if (consumeParameter.Tables != null && consumeParameter.Tables.Count > 0)
                    {
                        foreach (var table in consumeParameter.Tables)
                        {
                            var orders = table.OrderDishes;
                            if (orders != null && orders.Count > 0)
                            {
                                int iOrder = 1;
                                foreach (var dish in orders)
                                {
                                    if (string.IsNullOrEmpty(dish.ChMcountflag))
                                    {
                                        continue;
                                    }
                                    if (!dish.ChMcountflag.Equals("C") && !dish.ChMcountflag.Equals("Y"))
                                    {
                                        continue;
                                    }
                                    // keyIndex numbers the parameters of each counted dish and
                                    // restarts at 1 for every table. Each dish gets its own
                                    // DataModel and parameter array, so equal suffixes across
                                    // tables never share one command. @vch_memo carries no suffix.
                                    var keyIndex = iOrder.ToString();
                                    string strCountSql = String.Format(@"INSERT INTO [t_hq_m_count]([vch_memberno],[ch_type],[ch_payno]
                ,[num_mcount],[vch_operID]
                ,[dt_operdate]
                ,[ch_branchno]
                ,[vch_cardno]
                ,[flow_amt], [vch_memo])
                	            VALUES(@vch_memberno{0},@ch_type{0},@ch_payno{0}
                ,@num_mcount{0},@vch_operID{0}
                ,@dt_operdate{0},@ch_branchno{0}
                ,@vch_cardno{0}
                ,@flow_amt{0}, @vch_memo);", keyIndex);

                                    // Flag 'Y' records an accrual as ch_type '2' with the amount
                                    // as given. Flag 'C' records a redemption as ch_type '4' and
                                    // flips dish.NumMcount negative on the caller's own model.
                                    // Example: a 'C' dish with NumMcount 2 is stored as -2 and
                                    // adds 2 to countMcount.
                                    chType = dish.ChMcountflag.Equals("Y") ? "2" : "4";
                                    dish.NumMcount = dish.ChMcountflag.Equals("Y") ? dish.NumMcount : dish.NumMcount * -1;
                                    if (chType == "4")
                                    {
                                        countMcount += Math.Abs(dish.NumMcount);
                                    }

                                    var dishMemo = string.Equals(dish.ChMcountflag, "Y") ? string.Format("消费菜品：[{0}({1})]累计数量:{2}",
                                       dish.ChDishno, dish.ChDishName, dish.NumMcount) :
                                       string.Format("兑换菜品：[{0}({1})]扣减数量:{2}",
                                       dish.ChDishno, dish.ChDishName, Math.Abs(dish.NumMcount));

                                    sqlList.Add(new DataModel()
                                    {
                                        SqlString = strCountSql,
                                        Parameters = new SqlParameter[]{
                new SqlParameter("@vch_memberno"+keyIndex,consumeMemberNo){ Size = 20, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@ch_type"+keyIndex,chType){ Size = 2, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@ch_payno"+keyIndex,consumeParameter.PayNo){ Size = 20, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@num_mcount"+keyIndex,dish.NumMcount){ Size = 20, SqlDbType = SqlDbType.Decimal },
                new SqlParameter("@vch_operID"+keyIndex,consumeParameter.OperId){ Size = 6, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@dt_operdate"+keyIndex,DateTime.Now){ Size = 8, SqlDbType = SqlDbType.DateTime },
                new SqlParameter("@ch_branchno"+keyIndex,consumeParameter.BranchNo){ Size = 20, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@vch_cardno"+keyIndex,consumeParameter.ConsumeMember.Cardno){ Size = 20, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@flow_amt"+keyIndex,countFlowAmt){ Size = 20, SqlDbType = SqlDbType.Decimal },
                new SqlParameter("@vch_memo",dishMemo){ Size = 50, SqlDbType = SqlDbType.VarChar }
                                }
                                    });
                                    iOrder++;
                                }
                            }
                        }
                    }
                    // On a sale, redeemed counts must not exceed the stored count. Example: Mcount
                    // 3 with dishes redeeming 2 and 2 gives countMcount 4, so the call fails
                    // before anything queued runs.
                    if (consumeParameter.SaleType != "T" && memberAmount.Mcount < countMcount)
                    {
                        errMsg = string.Format("会员:{0}的计量不足,当前剩余数量为:{1},请重新刷卡重新选择数量兑换！", memberAmount.Memberno, memberAmount.Mcount);
                        return false;
                    }
                    memberAmount.Amount = reMoney;

                    // pointValue is the net point change, applied as an increment. Example: Score
                    // 60, jifen 100 and levelPoint 0 give -40. On a reversal, Score already holds
                    // the negated old value.
                    decimal pointValue = consumeParameter.Score - jifen - levelPoint;


                    // The count increment is the caller's Count, separate from the countMcount
                    // computed from the dishes.
                    decimal countValue = consumeParameter.Count;


                    consumeParameter.ConsumeMember.MCurAmount = memberAmount;

                    // Checkout.VipMember and ConsumeMember.MCurAmount change in memory before the
                    // batch runs and are not reset if it fails. The UPDATE queued next replaces
                    // vch_amount and vch_realamount with the encrypted results and adds pointValue
                    // and countValue to the stored values, treating null as 0.
                    consumeParameter.Checkout.VipMember.Point += pointValue;

                    consumeParameter.Checkout.VipMember.Mcount += countValue;

                    //更新会员余额的SQL
                    sqlList.Add(new DataModel()
                    {
                        SqlString = @"UPDATE [t_hq_m_curamount]
                            SET [vch_amount] = @vch_amount
                                ,[num_point] = ISNULL([num_point], 0) + @num_point
                                ,[vch_operID] = @vch_operID
                                ,[dt_operdate] = @dt_operdate
                                ,[ch_branchno] = @ch_branchno,vch_realamount = @vch_realamount
                                ,[num_mcount] = ISNULL([num_mcount], 0) + @num_mcount
                            WHERE [vch_memberno] = @vch_memberno",
                        Parameters = new SqlParameter[]{
                new SqlParameter("@vch_amount",reMoney){ Size = 64, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@num_point",pointValue){ Size = 10, SqlDbType = SqlDbType.Decimal },
                new SqlParameter("@num_mcount",countValue){ Size = 10, SqlDbType = SqlDbType.Decimal },
                new SqlParameter("@vch_realamount",enRemainRealMoney){ Size = 64, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@vch_operID",consumeParameter.OperId){ Size = 6, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@ch_branchno",consumeParameter.BranchNo){ Size = 4, SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@dt_operdate",DateTime.Now){ Size = 8, SqlDbType = SqlDbType.DateTime },
                new SqlParameter("@vch_memberno",consumeMemberNo){ Size = 20, SqlDbType = SqlDbType.VarChar }
                }
                    });

                    //使用了菜品代金券后，更新代金券
                    var num = 0;
                    // Used member tickets are marked spent. Each ticket number becomes @p0, @p1
                    // and so on; three tickets give 'IN(@p0,@p1,@p2)'. Aggregate throws on an
                    // empty sequence, which the Count check rules out. num_cost takes the
                    // checkout's Due.
                    if (consumeParameter.UsedTickets.Count > 0)//普通收银，指定和推荐
                    {
                        List<SqlParameter> sqlParameters = new List<SqlParameter>();
                        num = 0;
                        foreach (string ticketNo in consumeParameter.UsedTickets)
                        {
                            sqlParameters.Add(new SqlParameter("@p" + num.ToString(), ticketNo) { Size = 12, SqlDbType = SqlDbType.VarChar });
                            num++;
                        }

                        string sqlString = sqlParameters.Select(p => p.ParameterName).Aggregate((s1, s2) => s1 + "," + s2);
                        sqlParameters.Add(new SqlParameter("@ch_payno", consumeParameter.PayNo) { Size = 15, SqlDbType = SqlDbType.VarChar });
                        sqlParameters.Add(new SqlParameter("@vch_memberno", consumeParameter.ConsumeMember.Memberno) { Size = 20, SqlDbType = SqlDbType.VarChar });
                        sqlParameters.Add(new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)));
                        sqlParameters.Add(new SqlParameter("@num_cost", SqlValue(consumeParameter.Checkout.Due)));

                        string sqlTicket = string.Format("UPDATE t_m_member_ticket SET ch_payno = @ch_payno ,ch_flag = 'Y',ch_branchno = @ch_branchno,num_cost = @num_cost WHERE vch_memberno = @vch_memberno AND ch_ticketno IN({0})",
                              sqlString);
                        sqlList.Add(new DataModel() { SqlString = sqlTicket, Parameters = sqlParameters.ToArray() });
                    }
                }
            }
            else
            {
                sbLog += "[会员消费无微信推送消息]第二步||";
            }
            #region 插入会员可优惠营业额
            // Whenever a member is present, one usage row with num_use 1 is queued, whatever the
            // SaleType.
            if (consumeParameter.ConsumeMember != null)
            {
                string strMemberDepositMoney = "INSERT INTO t_m_use_log ( memberno , billno , branchno , num_use , dt_operdate ) VALUES\r\n                        ( @memberno , @billno , @branchno , 1 ,@dt_operdate) ";
                sqlList.Add(new DataModel()
                {
                    SqlString = strMemberDepositMoney,
                    Parameters = new SqlParameter[] {
                        new SqlParameter("@memberno", SqlValue(consumeParameter.ConsumeMember.Memberno)),
                        new SqlParameter("@billno", SqlValue(consumeParameter.Checkout.Billno)),
                        new SqlParameter("@branchno", SqlValue(consumeParameter.BranchNo)),
                        new SqlParameter("@dt_operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                    }
                });
            }
            #endregion



            #region 团购券
            // coi counts every checkout detail, not only group-buy ones, and prefixes that many
            // spaces to the ticket statements. The first detail gets one space and the third gets
            // three, so the statement text differs for each detail.
            int coi = 1;
            foreach (CheckoutDetailModel item in consumeParameter.Checkout.Details)
            {
                if (item.PayModeNo == "88")
                {
                    CollectTicketModel model = new CollectTicketModel();
                    // For ControlFlag '1' with Validflag 'Y', the serial is the prefix + the real
                    // ticket number. It must not already exist in cybr_u_collect_ticket for this
                    // generator at the configured setup branch; a match fails the whole call
                    // before any queued statement runs.
                    if (item.GenTicket.ControlFlag == "1" && item.GenTicket.Validflag == "Y")//多张不限值的可以重复累加 单张的只能检测一次
                    {
                        model.SnumNo = item.GenTicket.PrefixCode + item.GenTicket.RealTicketNo;
                        string sql = "SELECT [int_flowid] as FlowId\r\n      ,[ch_snum_no] as SnumNo\r\n      ,[ch_genticketno] as GenTicketNo\r\n      ,[ch_billno] as BillNo\r\n      ,[ch_payno] as PayNo\r\n      ,[num_faceamt] as Faceamt\r\n      ,[dt_operdate] as OperDate\r\n      ,[num_payamt] as Payamt\r\n      ,[int_count] as Count\r\n      ,[ch_ticketno] as TicketNo\r\n      ,[ch_branchno] as BranchNo from cybr_u_collect_ticket WHERE ch_snum_no = @ch_snum_no and  ch_genticketno = @ch_genticketno and ch_branchno = @ch_branchno";
                        var dt = _helper.FillTable(sql, new SqlParameter[] {
                            new SqlParameter("@ch_snum_no", SqlValue(model.SnumNo)),
                            new SqlParameter("@ch_genticketno", SqlValue(item.GenTicket.Genticketno)),
                            new SqlParameter("@ch_branchno", SqlValue(MobilePosConfig.Current.SetupBranchNo))
                        }).ToList<CollectTicketModel>();
                        if (dt.Count > 0)//说明这张券已经使用过了关联上了
                        {
                            errMsg = "券名为[" + item.GenTicket.TicketName + "]，券号为[" + model.SnumNo + "]的代金券已被占用！";
                            return false;
                        }
                    }
                    model.GenTicketNo = item.GenTicket.Genticketno;
                    model.BillNo = consumeParameter.Checkout.Billno;
                    model.PayNo = item.Payno;
                    model.Faceamt = item.GenTicket.Faceamt;
                    model.OperDate = DateTime.Now;
                    model.Payamt = item.RealAmount;
                    // int_count is 1 for ControlFlag '1'. For other flags it is read from the
                    // detail's MemberNo field as an integer.
                    if (item.GenTicket.ControlFlag == "1")
                    {
                        model.Count = 1;
                    }
                    else
                    {
                        model.Count = item.MemberNo.TryInt();
                    }
                    model.TicketNo = item.GenTicket.Ticketno;
                    model.BranchNo = consumeParameter.BranchNo;
                    string sqlTicket = "".PadRight(coi, ' ') + " insert into cybr_u_collect_ticket ( ch_snum_no , ch_genticketno , ch_billno , ch_payno , num_faceamt , dt_operdate , num_payamt , int_count , ch_ticketno , ch_branchno  ) values ( @ch_snum_no ,@ch_genticketno,@ch_billno,@ch_payno,@num_faceamt,@dt_operdate,@num_payamt,@int_count,@ch_ticketno,@ch_branchno )";
                    sqlList.Add(new DataModel()
                    {
                        SqlString = sqlTicket,
                        Parameters = new SqlParameter[] {
                            new SqlParameter("@ch_snum_no", SqlValue(model.SnumNo)),
                            new SqlParameter("@ch_genticketno", SqlValue(model.GenTicketNo)),
                            new SqlParameter("@ch_billno", SqlValue(model.BillNo)),
                            new SqlParameter("@ch_payno", SqlValue(model.PayNo)),
                            new SqlParameter("@num_faceamt", SqlValue(model.Faceamt)),
                            new SqlParameter("@dt_operdate", model.OperDate.ToString("yyyy-MM-dd HH:mm:ss")),
                            new SqlParameter("@num_payamt", SqlValue(model.Payamt)),
                            new SqlParameter("@int_count", SqlValue(model.Count)),
                            new SqlParameter("@ch_ticketno", SqlValue(model.TicketNo)),
                            new SqlParameter("@ch_branchno", SqlValue(model.BranchNo))
                        }
                    });
                    // ControlFlag '2' also queues a decrement of the generator's num_quantity by
                    // that count.
                    if (item.GenTicket.ControlFlag == "2")//如果是不限值的
                    {
                        sqlTicket = "".PadRight(coi, ' ') + " UPDATE cybr_u_gen_ticket SET num_quantity = num_quantity-@int_count WHERE ch_genticketno = @ch_genticketno AND ch_controlflag = '2'";
                        sqlList.Add(new DataModel()
                        {
                            SqlString = sqlTicket,
                            Parameters = new SqlParameter[] {
                                new SqlParameter("@int_count", SqlValue(model.Count)),
                                new SqlParameter("@ch_genticketno", SqlValue(model.GenTicketNo))
                            }
                        });
                    }
                }
                coi++;
            }
            #endregion

            #region 使用菜品代金券

            // All used dish vouchers go into one DataModel. @ch_payno, @ch_branchno and
            // @vch_operid are shared, and each voucher's parameters carry the suffixes 0, 1, 2 and
            // so on. The statement has the same shape as in UseDishTickets.
            if (consumeParameter.ListDishTicket != null && consumeParameter.ListDishTicket.Count > 0)
            {
                System.Text.StringBuilder sbr = new StringBuilder();
                List<SqlParameter> ticketParameters = new List<SqlParameter>();
                ticketParameters.Add(new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo)));
                ticketParameters.Add(new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)));
                ticketParameters.Add(new SqlParameter("@vch_operid", SqlValue(consumeParameter.OperId)));
                int ticketIndex = 0;
                foreach (var ticket in consumeParameter.ListDishTicket)
                {
                    sbr.AppendFormat(@"UPDATE dbo.t_m_member_dishfav_detail SET 
        ch_payno=@ch_payno,Ch_branchno=@ch_branchno,vch_operid=@vch_operid,int_flowid=@int_flowid{0},ch_flag='Y' 
        WHERE vch_memberno=@vch_memberno{0} AND ch_ticketno=@ch_ticketno{0} AND int_id=@int_id{0} and [ch_dishfavno]=@ch_dishfavno{0};",
               ticketIndex);
                    ticketParameters.Add(new SqlParameter("@int_flowid" + ticketIndex, SqlValue(ticket.FlowId)));
                    ticketParameters.Add(new SqlParameter("@vch_memberno" + ticketIndex, SqlValue(ticket.MemberNo)));
                    ticketParameters.Add(new SqlParameter("@ch_ticketno" + ticketIndex, SqlValue(ticket.TicketNo)));
                    ticketParameters.Add(new SqlParameter("@int_id" + ticketIndex, SqlValue(ticket.int_id)));
                    ticketParameters.Add(new SqlParameter("@ch_dishfavno" + ticketIndex, SqlValue(ticket.DishfavNo)));
                    ticketIndex++;
                }
                sqlList.Add(new DataModel() { SqlString = sbr.ToString(), Parameters = ticketParameters.ToArray() });
            }
            #endregion

          
            // When nothing was queued, no statement runs and the method returns true.
            if (sqlList.Count > 0)
            {
                try
                {
                    // Exceptions from ExcuteByTransaction or from the logging below are caught,
                    // logged, appended to errMsg and returned as false.
                    _helper.ExcuteByTransaction(sqlList);
                    #region 记录日志
                    if (consumeParameter.ConsumeMember != null)
                    {
                        var exitSqlPoint = @"SELECT COUNT(*) FROM t_hq_m_point WHERE ch_branchno=@ch_branchno AND ch_payno=@ch_payno";
                        var exitPoint = _helper.ExcuteForSingle(exitSqlPoint, new SqlParameter[] {
                            new SqlParameter("@ch_branchno", SqlValue(consumeParameter.BranchNo)),
                            new SqlParameter("@ch_payno", SqlValue(consumeParameter.PayNo))
                        });
                        // After a successful run, a missing points row for this branch and pay
                        // number adds an extra debug entry prefixed 'EEEEEE'. The normal entry
                        // with step markers and points SQL text is written whenever a member is
                        // present.
                        if (exitPoint.ToString() == "0")
                        {
                            Logger.Debug("EEEEEE" + sbLog + "|||" + wxMsg2 + "|||" + consumeParameter.BranchNo + "|" + consumeParameter.PayNo + "|" + consumeParameter.ConsumeMember.Memberno);
                        }
                        Logger.Debug(sbLog + "|||" + wxMsg2 + "|||" + consumeParameter.BranchNo + "|" + consumeParameter.PayNo + "|" + consumeParameter.ConsumeMember.Memberno);
                    }
                    #endregion
                    isSuccess = true;

                }
                catch (Exception ex)
                {
                    Logger.Error("保存会员消费信息失败！", ex, true);
                    errMsg += "\r\n 保存会员消费信息失败！";
                    isSuccess = false;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 会员卡积分转储值
        /// </summary>
        /// <param name="vip">会员</param>
        /// <param name="model">转储数据Model</param>
        /// <param name="strError">错误信息</param>
        /// <returns></returns>
        public bool SavePointToMoney(ref VipMemberModel vip, MemberStatusChangedModel model, ref string strError)
        {
            string sql = @"Select [vch_memberno] as Memberno
      ,[vch_amount] as Amount
      ,[vch_hangamount] as Hangamount
      ,[num_point] as Point
      ,[vch_operID] as OperID
      ,[dt_operdate] as Operdate
      ,[ch_branchno] as Branchno
      ,[num_mcount] as Mcount
      ,[vch_realamount] as RealAmount
    From t_hq_m_curamount where vch_memberno = @vch_memberno ";

            IList<VipMemberCuramountModel> dtVipMemberCuramount = _helper.FillTable(sql, new SqlParameter[] { new SqlParameter("@vch_memberno", SqlValue(vip.Memberno)) }).ToList<VipMemberCuramountModel>();
            VipMemberCuramountModel drVipMemberCuramount = null;

            // Without a balance row there is nothing to convert, and the call fails with a
            // message.
            if (dtVipMemberCuramount == null || dtVipMemberCuramount.Count == 0)
            {
                strError = "会员余额数据不存在，本次操作取消！";
                return false;
            }

            drVipMemberCuramount = dtVipMemberCuramount[0];

            // Stored points must cover the requested points. Otherwise the caller's data is
            // treated as outdated and the call fails before any write.
            if (drVipMemberCuramount.Point.TryDec() < model.Point)
            {
                strError = "会员的积分数据在其他地方已经修改过，本次修改无效，请重新刷新界面，再次操作！";
                return false;
            }
            // Example: stored amount 50 and 1000 points; converting 200 points into 20 gives a new
            // amount of 70 and 800 points. vip's Num_Amount, Point and Vch_Amount are set before
            // the writes run and keep these values even if the transaction throws.
            var memAmount = EVMETORCommunicateEncrypt.DecryptAmount(drVipMemberCuramount.Amount);
            memAmount = memAmount + model.Num_Amount;
            vip.Num_Amount = memAmount;
            vip.Point = drVipMemberCuramount.Point.TryDec() - model.Point;

            var vipAmount = EVMETORCommunicateEncrypt.EncryptAmount(memAmount);

            drVipMemberCuramount.Point = drVipMemberCuramount.Point.TryDec() - model.Point;
            drVipMemberCuramount.Amount = vipAmount;
            vip.Vch_Amount = vipAmount;
            List<DataModel> sqlList = new List<DataModel>();

            // Amount and points are overwritten with absolute values computed from the row just
            // read, unlike the increments in SaveMemberConsume's update.
            var sqlUpdate = "update t_hq_m_curamount set vch_amount =@vch_amount ,num_point = @num_point,vch_operID = @vch_operID,dt_operdate = @dt_operdate,ch_branchno = @ch_branchno where vch_memberno =@vch_memberno ";

            sqlList.Add(new DataModel()
            {
                SqlString = sqlUpdate,
                Parameters = new SqlParameter[] {
                    new SqlParameter("@vch_amount", SqlValue(vipAmount)),
                    new SqlParameter("@num_point", SqlValue(vip.Point)),
                    new SqlParameter("@vch_operID", SqlValue(model.OperID)),
                    new SqlParameter("@dt_operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@ch_branchno", SqlValue(model.Branchno)),
                    new SqlParameter("@vch_memberno", SqlValue(vip.Memberno))
                }
            });

            // The deposit row is dated 10 seconds before now and the point row 5 seconds before,
            // while the member log uses now, so the three records sort as deposit, point, log. The
            // deposit stores the converted amount as num_deposit with a real amount of 0.
            string addSql = " insert into t_hq_m_deposit ( vch_memberno , num_deposit , num_realamount , ch_deposit_mode , ch_pay_mode , vch_operID , dt_operdate , vch_memo , ch_branchno , vch_cardno ,vch_computer) values ( @vch_memberno , @num_deposit , 0 , '7' , '00' , @vch_operID , @dt_operdate , @vch_memo , @ch_branchno , @vch_cardno,@vch_computer )";
            sqlList.Add(new DataModel()
            {
                SqlString = addSql,
                Parameters = new SqlParameter[] {
                    new SqlParameter("@vch_memberno", SqlValue(vip.Memberno)),
                    new SqlParameter("@num_deposit", SqlValue(model.Num_Amount)),
                    new SqlParameter("@vch_operID", SqlValue(model.OperID)),
                    new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(-10).ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@vch_memo", "使用积分：" + model.Point),
                    new SqlParameter("@ch_branchno", SqlValue(model.Branchno)),
                    new SqlParameter("@vch_cardno", SqlValue(vip.Cardno)),
                    new SqlParameter("@vch_computer", SqlValue(vip.Computer))
                }
            });

            // 记录积分台账
            string sqlPoint = "Insert into t_hq_m_point ( vch_memberno , ch_type , ch_payno , num_point , vch_memo , vch_operID , dt_operdate , ch_branchno , vch_cardno) Values ( @vch_memberno , '8' , @ch_payno , @num_point , @vch_memo , @vch_operID , @dt_operdate , @ch_branchno , @vch_cardno )       ";
            sqlList.Add(new DataModel()
            {
                SqlString = sqlPoint,
                Parameters = new SqlParameter[] {
                    new SqlParameter("@vch_memberno", SqlValue(vip.Memberno)),
                    new SqlParameter("@ch_payno", SqlValue(model.Payno)),
                    new SqlParameter("@num_point", SqlValue(-model.Point)),
                    new SqlParameter("@vch_memo", "转储值金额:" + model.Num_Amount + "元"),
                    new SqlParameter("@vch_operID", SqlValue(model.OperID)),
                    new SqlParameter("@dt_operdate", DateTime.Now.AddSeconds(-5).ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@ch_branchno", SqlValue(model.Branchno)),
                    new SqlParameter("@vch_cardno", SqlValue(vip.Cardno))
                }
            });


            sqlPoint = "insert into t_hq_m_member_log ( vch_memberno , vch_matter , vch_memo , vch_operID , dt_operdate , ch_branchno ) values ( @vch_memberno , '积分转储值' , @vch_memo, @vch_operID , @dt_operdate , @ch_branchno )         ";
            sqlList.Add(new DataModel()
            {
                SqlString = sqlPoint,
                Parameters = new SqlParameter[] {
                    new SqlParameter("@vch_memberno", SqlValue(vip.Memberno)),
                    new SqlParameter("@vch_memo", string.Format("{0} 积分转:{1} 储值金额", model.Point, model.Num_Amount)),
                    new SqlParameter("@vch_operID", SqlValue(model.OperID)),
                    new SqlParameter("@dt_operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlParameter("@ch_branchno", SqlValue(model.Branchno))
                }
            });
            vip.MCurAmount = drVipMemberCuramount;
            try
            {
                // All four statements go to ExcuteByTransaction together. Any exception is logged
                // and returned as false without setting strError.
                _helper.ExcuteByTransaction(sqlList);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("会员积分转储值失败！", ex, true);
                return false;
            }
        }

        /// <summary>
        /// 计算会员的实额
        /// </summary>
        /// <param name="dt">会员的充值情况或会员赠送情记录</param>
        /// <param name="remainYEMoney">剩余余额</param>
        /// <param name="strTypeMode">计算模式</param>
        /// <returns></returns>
        public decimal GetRealMoney(DataTable dt, decimal remainYEMoney, string strTypeMode)
        {
            // Rows are walked in the given order (SaveMemberConsume passes newest first) to sum
            // the real money behind remainYEMoney. Each deposit smaller than the rest adds its
            // full real amount; the first deposit large enough for the rest contributes according
            // to strTypeMode. An empty table gives 0.
            if (dt.Rows.Count == 0)
            {
                return new decimal(0);
            }

            decimal returnRealMoney = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var row = dt.Rows[i];
                decimal num_deposit = 0, num_realamount = 0;
                // When the num_deposit or num_realamount column is missing, that value stays 0 for
                // every row.
                if (dt.Columns.Contains("num_deposit"))
                {
                    num_deposit = row["num_deposit"].TryDec();
                }
                if (dt.Columns.Contains("num_realamount"))
                {
                    num_realamount = row["num_realamount"].TryDec();
                }
                //由于要查找最开始充次消费的实际金额，因此先不判断消费的金额是否等于充值的金额
                if (num_deposit >= remainYEMoney)
                {
                    if (strTypeMode == "1")
                    {
                        // Mode '1' prorates: the rest times the deposit's real-to-deposit ratio.
                        // Example: a rest of 50 in a deposit of 200 with 150 real adds 37.5. A
                        // num_deposit of 0 reached with a rest of zero or less divides by zero.
                        returnRealMoney += remainYEMoney * (num_realamount / num_deposit);
                        break;
                    }
                    else if (strTypeMode == "2")
                    {
                        // Mode '2' counts real money first: the rest, capped at the deposit's real
                        // amount. Example: rest 50 with real 150 adds 50; rest 180 with real 150
                        // adds 150.
                        if (remainYEMoney <= num_realamount)
                        {
                            returnRealMoney += remainYEMoney;
                            break;
                        }
                        else
                        {
                            returnRealMoney += num_realamount;
                            break;
                        }
                    }
                    else if (strTypeMode == "3")
                    {
                        // Mode '3' counts the bonus part first: only the part of the rest beyond
                        // deposit − real is real. Example: deposit 200, real 150, rest 50 adds
                        // nothing; rest 80 adds 30.
                        if (remainYEMoney <= num_deposit - num_realamount)
                        {
                            returnRealMoney = returnRealMoney;
                            break;
                        }
                        else
                        {
                            returnRealMoney += remainYEMoney - (num_deposit - num_realamount);
                            break;
                        }
                    }
                    else
                    {
                        // Any other mode stops without adding anything for this deposit.
                        break;
                    }
                }
                else
                {
                    // A deposit smaller than the rest is used up entirely. Example: rest 150 and a
                    // deposit of 100 with 80 real adds 80 and leaves 50 for the next row. If no
                    // row is large enough, the loop ends having added every row's real amount.
                    returnRealMoney += num_realamount;
                    remainYEMoney = remainYEMoney - num_deposit;
                }
            }
            return returnRealMoney;
        }

        /// <summary>
        /// 保存代金券信息
        /// </summary>
        /// <param name="modelList"></param>
        /// <returns></returns>
        public bool Save(IList<MemberSaleTicketSetModel> modelList, string payNo, string branchNo, string memberNo, string operID)
        {
            List<DataModel> list = new List<DataModel>();
            // Today's serial is 'S' + yyMMdd + five digits: the highest existing five-digit tail
            // for today plus one. The +100001 followed by RIGHT(…, 5) does the padding. Example:
            // no tickets today gives 0 + 100001 → '00001'; a highest tail of '00007' gives 100008
            // → '00008'.
            string sql = @"SELECT    'S' + RIGHT(CONVERT(VARCHAR(8), GETDATE(), 112), 6)
                                                                + RIGHT(( CASE WHEN COUNT(ch_ticketno) = 0 THEN 0
                                                                                ELSE RIGHT(MAX(ch_ticketno), 5)
                                                                            END ) + 100001, 5)
                                                        FROM      t_m_member_ticket_master
                                                        WHERE     ch_ticketno LIKE 'S'
                                                                + RIGHT(CONVERT(VARCHAR(8), GETDATE(), 112), 6)
                                                                + '%'";
            // The base number is read once before the loop. NextTicketNo adds the loop index, so
            // tickets saved in one call get consecutive serials: the first uses the base, and the
            // second ends one higher.
            object data = _helper.ExcuteForSingle(sql);
            int ticketSeq = 0;
            foreach (var model in modelList)
            {
                sql = "";
                List<SqlParameter> parameters = new List<SqlParameter>();
                //先添加主表
                sql += "Insert into t_m_member_ticket_master (ch_ticketno,vch_ticketname,vch_operid,dt_operdate,ch_branchno,vch_payno) values (@ch_ticketno,@vch_ticketname,@vch_operid,@dt_operdate,@ch_branchno,@vch_payno);";
                parameters.Add(new SqlParameter("@ch_ticketno", SqlValue(NextTicketNo(data, ticketSeq++))));
                parameters.Add(new SqlParameter("@vch_ticketname", SqlValue(model.TicketName)));
                parameters.Add(new SqlParameter("@vch_operid", SqlValue(operID)));
                parameters.Add(new SqlParameter("@dt_operdate", DateTime.Now.ToString()));
                parameters.Add(new SqlParameter("@ch_branchno", SqlValue(branchNo)));
                parameters.Add(new SqlParameter("@vch_payno", SqlValue(payNo)));
                //添加明细表
                if (model.Way.Equals("1"))
                {
                    // Way '1' makes the ticket valid from today for model.Day days; Way '2' uses
                    // the model's DBegin and DEnd. Any other Way inserts only the master row.
                    // Missing start or end times fall back to fixed placeholder values with
                    // 00:00:00 and 23:59:00 as the time of day.
                    sql += "Insert into t_m_member_ticket (ch_ticketno,vch_memberno,num_ticket,num_amt,dt_begin,dt_end,ch_flag,MarkingTagNo,dt_stime,dt_etime) values (@ch_ticketno,@vch_memberno,@num_ticket,@num_amt,@dt_begin,@dt_end,'N','',@dt_stime,@dt_etime);";
                    parameters.Add(new SqlParameter("@vch_memberno", SqlValue(memberNo)));
                    parameters.Add(new SqlParameter("@num_ticket", SqlValue(model.TicketAmt)));
                    parameters.Add(new SqlParameter("@num_amt", SqlValue(model.Amt)));
                    parameters.Add(new SqlParameter("@dt_begin", DateTime.Today.ToString()));
                    // Example: Day 30 gives dt_begin today and dt_end today plus 30 days. A null
                    // Day throws InvalidOperationException from .Value, as a null DBegin or DEnd
                    // does for Way '2'.
                    parameters.Add(new SqlParameter("@dt_end", DateTime.Today.AddDays(model.Day.Value).ToString()));
                    parameters.Add(new SqlParameter("@dt_stime", !model.DBeginTime.HasValue ? "1990-01-01 00:00:00" : model.DBeginTime.Value.ToString()));
                    parameters.Add(new SqlParameter("@dt_etime", !model.DEndTime.HasValue ? "1990-01-01 23:59:00" : model.DEndTime.Value.ToString()));
                }
                if (model.Way.Equals("2"))
                {
                    sql += "Insert into t_m_member_ticket (ch_ticketno,vch_memberno,num_ticket,num_amt,dt_begin,dt_end,ch_flag,MarkingTagNo,dt_stime,dt_etime) values (@ch_ticketno,@vch_memberno,@num_ticket,@num_amt,@dt_begin,@dt_end,'N','',@dt_stime,@dt_etime);";
                    parameters.Add(new SqlParameter("@vch_memberno", SqlValue(memberNo)));
                    parameters.Add(new SqlParameter("@num_ticket", SqlValue(model.TicketAmt)));
                    parameters.Add(new SqlParameter("@num_amt", SqlValue(model.Amt)));
                    parameters.Add(new SqlParameter("@dt_begin", model.DBegin.Value.ToString()));
                    parameters.Add(new SqlParameter("@dt_end", model.DEnd.Value.ToString()));
                    parameters.Add(new SqlParameter("@dt_stime", !model.DBeginTime.HasValue ? "1990-01-01 00:00:00" : model.DBeginTime.Value.ToString()));
                    parameters.Add(new SqlParameter("@dt_etime", !model.DEndTime.HasValue ? "1990-01-01 23:59:00" : model.DEndTime.Value.ToString()));
                }
                // Each model becomes one DataModel holding the master insert and, for Way '1' or
                // '2', the detail insert. Both inserts share @ch_ticketno.
                list.Add(new DataModel() { SqlString = sql, Parameters = parameters.ToArray() });
            }

            try
            {
                // All models are written by one ExcuteByTransaction call. An exception is logged
                // and returned as false.
                _helper.ExcuteByTransaction(list);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("保存代金券信息失败。", ex, true);
                return false;
            }
        }

        /// <summary>
        /// 使用菜品代金券
        /// </summary>
        /// <param name="selectTicketlist"></param>
        /// <param name="payNo"></param>
        /// <param name="branchNo"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public bool UseDishTickets(List<VipDishTicketModel> selectTicketlist, string payNo,
            string branchNo,
            string operatorId)
        {
            // An empty list returns true without touching the database.
            if (selectTicketlist.Count == 0)
                return true;
            StringBuilder sbr = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@ch_payno", SqlValue(payNo)));
            parameters.Add(new SqlParameter("@ch_branchno", SqlValue(branchNo)));
            parameters.Add(new SqlParameter("@vch_operid", SqlValue(operatorId)));
            int index = 0;
            foreach (var item in selectTicketlist)
            {
                // Builds one multi-statement batch. Each voucher row, identified by member,
                // ticket, int_id and dishfav number, gets ch_flag 'Y', the pay number, branch,
                // operator and its own FlowId, through parameters suffixed 0, 1, 2 and so on.
                sbr.AppendFormat(@"UPDATE dbo.t_m_member_dishfav_detail SET 
        ch_payno=@ch_payno,Ch_branchno=@ch_branchno,vch_operid=@vch_operid,int_flowid=@int_flowid{0},ch_flag='Y' 
        WHERE vch_memberno=@vch_memberno{0} AND ch_ticketno=@ch_ticketno{0} AND int_id=@int_id{0} and [ch_dishfavno]=@ch_dishfavno{0};",
                    index);
                parameters.Add(new SqlParameter("@int_flowid" + index, SqlValue(item.FlowId)));
                parameters.Add(new SqlParameter("@vch_memberno" + index, SqlValue(item.MemberNo)));
                parameters.Add(new SqlParameter("@ch_ticketno" + index, SqlValue(item.TicketNo)));
                parameters.Add(new SqlParameter("@int_id" + index, SqlValue(item.int_id)));
                parameters.Add(new SqlParameter("@ch_dishfavno" + index, SqlValue(item.DishfavNo)));
                index++;
            }

            // The SQL text is logged before it runs. Values stay in parameters and do not appear
            // in this log line.
            Logger.RecordString("使用菜品券的sql:" + sbr.ToString());

            try
            {
                // Runs as one command through Excute rather than ExcuteByTransaction. Exceptions
                // are logged and returned as false.
                _helper.Excute(sbr.ToString(), parameters.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("修改代金券失败。", ex, true);
                return false;
            }
        }

        /// <summary>
        /// 根据会员类别获取菜品内部代码特殊积分计算规则
        /// </summary>
        /// <param name="memberType"></param>
        /// <returns></returns>
        public IList<DishSeriesPointCalcModel> GetDishSeriesPointCalcByMemberType(string memberType)
        {
            // Series-level rules have a null ParentSeriesNo. Type-level rules put ch_type in
            // SeriesNo and their series in ParentSeriesNo, so ParentSeriesNo tells the two kinds
            // apart.
            string strSql = @"SELECT   ch_typeno AS MemberTypeNo ,
                                    ch_seriesno AS SeriesNo ,
                                    NULL AS ParentSeriesNo ,
                                    num_amount AS Amount ,
                                    num_calc AS Point 
                            FROM t_hq_m_dish_series_calc
                            UNION ALL 
                            SELECT  ch_typeno AS MemberTypeNo ,
                                    ch_type AS SeriesNo ,
                                    ch_seriesno AS ParentSeriesNo ,
                                    num_amount AS Amount ,
                                    num_calc AS Point 
                            FROM t_hq_m_dish_type_calc";
            IList<DishSeriesPointCalcModel> list = _helper.FillTable(strSql).ToList<DishSeriesPointCalcModel>();

            // The member-type filter runs in memory after every rule is loaded. Both sides are
            // trimmed, and a null MemberTypeNo or memberType throws.
            list = list.Where(m => m.MemberTypeNo.Trim().Equals(memberType.Trim())).ToList();

            return list;
        }






        /// <summary>
        /// 微信请求会员信息查询的接口
        /// </summary>
        /// <param name="request">查询请求</param>
        /// <returns></returns>
        public string Query<T>(T request) where T : Request<MemberQuery>
        {
            var response = new Response<MemberQueryResponse>();
            response.Data = new MemberQueryResponse();
            try
            {
                // GetLock guards the lookup; when the lock is refused, the busy message returns at
                // once.
                if (!GetLock())
                {
                    return new Response<MemberQueryResponse>().ToFailed(_systemBusyMsg);
                }
                // Exact lookup for the configured setup branch, with GetMultMember's fallback
                // through mobile, card, ID and name. Only the first member found is used.
                VipMemberModel member = GetMultMember(request.Data.Content, MobilePosConfig.Current.SetupBranchNo, true).FirstOrDefault();
                if (member == null)
                {
                    return response.ToFailed("查无此会员！");
                }
                else if (member.State != "1")
                {
                    // Only State '1' is accepted.
                    return response.ToFailed("该会员卡状态不正常，不能使用！");
                }
                else if (request.DeviceType.ToLower() != "ipad" && !member.IsTrueUse)
                {
                    // Usage control is skipped only for the device type 'ipad', compared
                    // case-insensitively. A blocked member gets the same reply as an unknown one.
                    return response.ToFailed("查无此会员！");
                }

                // Fields map with defaults: a null Birthday becomes a fixed default date, Cardflag
                // 'O' is reported as 'Y', Sex keeps its first character (default char when empty),
                // an empty Pricekind becomes '0', an empty Favourable '4', and a null CalcUnit 0.
                // A member without a matched type (MType null) throws inside this block and is
                // answered through the catch.
                var memData = new MemberInfo
                {
                    vch_memberno = member.Memberno,
                    vch_member = member.Member,
                    ch_attribute = member.MType.Attribute,
                    ch_typeno = member.Typeno,
                    vch_typename = member.MemberType,
                    vch_id = member.Id,
                    dt_birthday = member.Birthday ?? Convert.ToDateTime("2001-01-01"),
                    vch_tel = member.Tel,
                    vch_handtel = member.Handtel,
                    vch_address = member.Address,
                    dt_limit = member.dt_Limit.ToString(),
                    ch_state = member.State,
                    ch_cardflag =member.Cardflag=="O"?"Y":member.Cardflag,
                    vch_cardno = member.Cardno,
                    vch_password = string.IsNullOrEmpty(member.Password) ? string.Empty : member.Password,
                    int_basedata = Convert.ToInt32(member.Basedata),
                    vch_sex = string.IsNullOrEmpty(member.Sex) ? default(char) : member.Sex[0],
                    bth_flag = member.BthFlag,
                    vch_liking = member.Liking,
                    vch_memo1 = member.Memo1,
                    vch_memo2 = member.Memo2,
                    vch_memo3 = member.Memo3,
                    ch_pricekind = string.IsNullOrEmpty(member.MType.Pricekind) ? "0" : member.MType.Pricekind,
                    ch_favourable = string.IsNullOrEmpty(member.MType.Favourable) ? "4" : Convert.ToString(member.MType.Favourable),
                    ch_projectno = member.MType.Projectno,
                    int_discount = Convert.ToDecimal(member.MType.Discount),
                    int_calc = Convert.ToInt32(member.MType.Int_calc),
                    ch_calc_type = member.MType.CalcType,
                    ch_area_flag = member.MType.AreaFlag,
                    num_point_change = Convert.ToDecimal(member.MType.PointChange),
                    num_amount = member.MType.CalcUnit != null ? Convert.ToDecimal(member.MType.CalcUnit) : 0,
                    vch_email = member.Email,
                    point = member.Point,
                    payamount = member.PayAmount,
                    vch_amount = ServerApi.AmountDecrypt(member.Vch_Amount).ToString(),
                    vch_realamount = ServerApi.AmountDecrypt(member.Vch_RealAmount).ToString(),
                    num_hungamount = Convert.ToDecimal(member.Hungamount),
                    vch_markid = member.MarkId,
                    ch_spec_calc = member.SpecCalc,
                    int_calc_time = member.INT_CALC_TIME.TryInt(0)
                };
                response.Data.info = memData;
                // Tickets come from GetTicketsByMemberNo for the same member. The dish vouchers
                // GetMultMember attached are not copied into the response.
                response.Data.tickets = GetTicketsByMemberNo(memData.vch_memberno);
                ReleaseLock();
                return response.ToSuccess("获取会员信息成功", response.Data);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("获取会员信息失败： " + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }

        }




        /// <summary>
        /// 根据卡号查询可以使用的代金卷
        /// </summary>
        /// <param name="memberNo">卡号</param>
        /// <returns>卡号信息</returns>
        public IList<TicketInfo> GetTicketsByMemberNo(string memberNo)
        {
            // Returns unused tickets (ch_flag 'N') whose date window contains today. Dates are
            // compared as yyyy-mm-dd text, which sorts like the dates themselves, and the time of
            // day is ignored.
            string sql = @"SELECT  a.ch_ticketno ,
                        a.vch_memberno ,
                        a.num_ticket ,
                        a.num_amt ,
                        a.dt_begin ,
                        a.dt_end ,
                        a.ch_payno ,
                        a.num_cost ,
                        a.ch_branchno ,
                        a.ch_flag ,
                        c.vch_operid ,
                        c.dt_operdate ,
                        b.vch_member ,
                        '' AS is_sel ,
                        b.vch_cardno
                FROM    t_m_member_ticket a ,
                        t_hq_m_member b ,
                        t_m_member_ticket_master c
                WHERE   a.vch_memberno = b.vch_memberno
                        AND a.ch_ticketno = c.ch_ticketno
		                and a.vch_memberno = @memberNo
                        AND ch_flag = 'N'
                        AND CONVERT(VARCHAR(10), a.dt_begin, 120) <= CONVERT(VARCHAR(10), GETDATE(), 120)
                        AND CONVERT(VARCHAR(10), a.dt_end, 120) >= CONVERT(VARCHAR(10), GETDATE(), 120)";

            // memberNo is trimmed before binding, so a null member number throws. The parameter is
            // sized to 20 characters.
            return _helper.FillTable(sql, new SqlParameter[] {
               new SqlParameter()
                {
                    ParameterName = "@memberNo",
                    Value = memberNo.Trim(),
                    SqlDbType = SqlDbType.VarChar,
                    Size = 20
                } }).ToList<TicketInfo>();
        }

        /// <summary>
        /// 获取会员充值赠送可赠送金额
        /// </summary>
        /// <param name="vip"></param>
        /// <returns></returns>
        decimal CalculateZSMoney(VipMemberModel vip)
        {
            decimal maxReCz = 0;
            try
            {
                // Returns 0 when gifting is off for this member. Any exception during the
                // calculation also gives 0.
                if (!vip.IsOpenZSMoney)
                {
                    return 0;
                }
                List<VipTypeDepositModel> dtGiftMoney = GetGiftMoney();
                // Keeps the rules for the member's type whose threshold num_begin is at most the
                // top-up CZMoney, in GetGiftMoney's descending order.
                var drs = dtGiftMoney.FindAll(x => x.ch_typeno.Trim() == vip.Typeno.Trim() && x.num_begin <= vip.CZMoney);
                if (drs != null && drs.Count > 0)
                {
                    if (vip.ZSMoneyType.Equals("0"))
                    {
                        //如果是调用赠送充值方式的存储过程
                        maxReCz = GetMaxMoneyNew(vip.Memberno, vip.CZMoney);
                        // Gift type '0' first asks the database function through GetMaxMoneyNew
                        // and falls back to the tiered GetMaxMoney only when that returns 0. Any
                        // gift type other than '0' or '1' gives 0.
                        if (maxReCz == 0)
                        {
                            //获取次数赠送
                            maxReCz = GetMaxMoney(dtGiftMoney, drs, vip.CZMoney, vip.Typeno.Trim());
                        }
                    }
                    else if (vip.ZSMoneyType.Equals("1"))
                    {
                        //金额赠送
                        foreach (var tmpdr in drs)
                        {
                            // Gift type '1' takes the best rate: the largest num_rate × CZMoney
                            // over the qualifying rules. Example: rates 0.05 and 0.1 on a top-up
                            // of 300 give 30.
                            decimal ds2 = tmpdr.num_rate.TryDec();
                            if (maxReCz < ds2 * vip.CZMoney)
                                maxReCz = ds2 * vip.CZMoney;
                        }
                    }
                }
            }
            catch
            {
                return 0;
            }
            return maxReCz;
        }

        /// <summary>
        /// 获取赠送金额执行表
        /// </summary>
        /// <returns></returns>
        public List<VipTypeDepositModel> GetGiftMoney()
        {
            //已经从数据库排序了
            string sql = @"SELECT  int_id ,
                                LTRIM(RTRIM(ch_typeno)) AS ch_typeno ,
                                num_begin ,
                                num_deposit ,
                                num_rate
                        FROM    t_hq_m_type_deposit where LEFT(ch_depositno,2) NOt IN('MZ','MD','MB')  order by num_begin desc 
                        ";
            // Rules whose ch_depositno starts with MZ, MD or MB are excluded. Rows come back
            // sorted by num_begin descending, and GetMaxMoney takes drs[0] from this order.
            IList<VipTypeDepositModel> data = _helper.FillTable(sql).ToList<VipTypeDepositModel>();
            if (data != null)
            {
                return data.ToList();
            }

            return null;
        }


        /// <summary>
        /// 获取充值赠送金额
        /// </summary>
        /// <param name="memberNo"></param>
        /// <param name="realMoney">会员赠送时指定的实额，需要大于最小赠送的充值金额</param>
        /// <returns></returns>
        decimal GetMaxMoneyNew(string memberNo, decimal realMoney)
        {
            try
            {
                decimal maxDepositNum = 0;
                // GetZSongAmount returns '' after any failure, which leaves the result at 0.
                string sql = GetZSongAmount(memberNo, realMoney);
                if (!string.IsNullOrEmpty(sql))
                {

                    // Only the first '|'-separated field is read. A positive number there is the
                    // gift amount; zero or a negative value gives 0; non-numeric text throws into
                    // the catch, which also gives 0. Example: '25|…' gives 25.
                    string[] strValue = sql.Split('|');
                    if (strValue.Length > 0)
                    {
                        if (Convert.ToDecimal(strValue[0]) > 0)
                            maxDepositNum = Convert.ToDecimal(strValue[0]);
                    }

                }

                return maxDepositNum;
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// 获取赠送金额
        /// </summary>
        /// <param name="memberNo">会员卡号</param>
        /// <param name="realAmount">会员实充金额</param>
        /// <returns></returns>
        public string GetZSongAmount(string memberNo, decimal realAmount)
        {
            string returnNum = string.Empty;

            try
            {
                // Calls the scalar function dbo.f_get_deposit_present with the member, the amount
                // and '' as its third argument, and returns the first cell as text. Any exception
                // is swallowed and '' is returned.
                DataTable dt = _helper.FillTable("select dbo.[f_get_deposit_present](@memberNo,@realAmount,'')",
                    new SqlParameter[] {
                        new SqlParameter("@memberNo", SqlValue(memberNo)),
                        new SqlParameter("@realAmount", SqlValue(realAmount))
                    });
                if (dt != null && dt.Rows.Count > 0)
                {
                    returnNum = dt.Rows[0][0].ToString();
                }
            }
            catch
            {
            }
            return returnNum;
        }

        /// <summary>
        /// 获得赠送金额
        /// </summary>
        /// <param name="dtGiftMoney">赠送金额执行表</param>
        /// <param name="drs">筛选出来相应的数据集,已经从大到小排序</param>
        /// <param name="dpayAmt">会员当次充值的金额</param>
        /// <returns>小于会员卡的赠送金额</returns>
        decimal GetMaxMoney(List<VipTypeDepositModel> dtGiftMoney, List<VipTypeDepositModel> drs, decimal dpayAmt, string typeno)
        {
            try
            {
                decimal ds = 0;
                // Tiered gift: take the first rule in drs, subtract its threshold and repeat on
                // the remainder. Example: rules (500 → 100) and (200 → 30) with a top-up of 800:
                // 100, remainder 300; then 200 fits for 30, remainder 100; nothing else fits, so
                // 130 in total.
                if (drs.Count == 0)
                {
                    return 0;
                }


                //最大那个充值的设置，即第一个充值设置
                VipTypeDepositModel dr = drs[0];
                decimal deposit = dr.num_deposit.TryDec();//赠送额
                decimal ndepositAmt = dr.num_begin.TryDec();//充值额
                // A top-up below the first rule's threshold gives nothing.
                if (ndepositAmt > dpayAmt)//如果会员充值小于最小充值设置
                {
                    return 0;
                }
                ds += deposit;//第一个赠送额
                decimal reminMoney = dpayAmt - ndepositAmt; //剩余金额
                //以剩余金额取得可以赠送的金额，返回菜单充值设置集合
                var tmpDr = dtGiftMoney.FindAll(x => x.ch_typeno.Trim() == typeno.Trim() && x.num_begin <= reminMoney);
                if (tmpDr == null || tmpDr.Count == 0)
                {
                    return ds;
                }

                tmpDr.OrderByDescending(x => x.num_begin);

                // Each recursion level works on the rules that fit the remainder, taken from
                // dtGiftMoney in its own order. Recursion ends when none fit. It needs positive
                // thresholds, because a rule with num_begin 0 keeps matching an unchanged
                // remainder.
                ds += GetMaxMoney(dtGiftMoney, tmpDr, reminMoney, typeno.Trim());

                return ds;
            }
            catch
            {
                return 0;
            }

        }

        /// <summary>
        /// 会员卡获取充值赠送积分
        /// </summary>
        /// <param name="vip"></param>
        /// <returns></returns>
        decimal CalculateZSPoint(VipMemberModel vip)
        {
            try
            {
                // Point rules come from GetGiftIntegral. Point gifting switched off, an empty rule
                // list, or any exception gives 0.
                List<VipTypeDepositModel> dtGiftMoney = GetGiftIntegral();
                decimal maxCZ = 0;
                if (vip.IsOpenZSPoint && dtGiftMoney != null && dtGiftMoney.Count > 0)
                {
                    decimal dpayAmt = vip.CZMoney;
                    // When the balance sits below the Basedata floor, the part of the top-up that
                    // refills the floor earns no points. Example: CZMoney 100, Basedata 50,
                    // Num_Amount 20: 100 − (50 − 20) = 70 counts.
                    if (vip.Num_Amount < vip.Basedata.TryDec())
                    {
                        dpayAmt = vip.CZMoney - (vip.Basedata.TryDec() - vip.Num_Amount);
                    }
                    var drs = dtGiftMoney.FindAll(x => x.ch_typeno.Trim() == vip.Typeno.Trim() && x.num_begin <= dpayAmt);
                    if (drs != null && drs.Count > 0)
                    {

                        drs.OrderByDescending(x => x.num_begin);
                        // ZSPointType '0' uses the tiered GetMaxMoney sum. Any other value takes
                        // the largest num_rate × adjusted amount; example: rate 0.1 on 70 gives 7.
                        if (vip.ZSPointType.Equals("0"))
                        {
                            maxCZ = GetMaxMoney(dtGiftMoney, drs, dpayAmt, vip.Typeno.Trim());
                        }
                        else
                        {
                            foreach (var tmpdr in drs)
                            {
                                decimal ds2 = tmpdr.num_rate.TryDec();
                                if (maxCZ < ds2 * dpayAmt)
                                    maxCZ = ds2 * dpayAmt;
                            }
                        }
                    }
                }
                else
                {
                    maxCZ = 0;
                }

                return maxCZ;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取赠送积分执行表
        /// </summary>
        /// <returns></returns>
        public List<VipTypeDepositModel> GetGiftIntegral()
        {
            //已经从数据库排序了
            string sql = @"SELECT  int_id ,
                                LTRIM(RTRIM(ch_typeno)) AS ch_typeno ,
                                num_begin ,
                                num_deposit ,
                                num_rate
                        FROM    t_hq_m_type_integral order by num_begin desc";
            // Same shape as GetGiftMoney, but reads the points table and has no ch_depositno
            // exclusion.
            IList<VipTypeDepositModel> data = _helper.FillTable(sql).ToList<VipTypeDepositModel>();
            if (data != null)
            {
                return data.ToList();
            }

            return null;
        }

        /// <summary>
        /// 查询会员卡类的充值赠送规则
        /// </summary>
        public string QueryDepositPresent<T>(T request) where T : Request<MemberQueryDepositPresent>
        {
            var response = new Response<List<MemberQueryDepositPresentResponse>>();
            try
            {
                if (!GetLock())
                {
                    return new Response<MemberQueryDepositPresentResponse>().ToFailed(_systemBusyMsg);
                }
                // Returns one row per top-up threshold of the member's type, in ascending order.
                // point is the num_deposit of a points rule with the same type and threshold, or 0
                // when none exists. memo reads '充' + threshold + '送' + bonus.
                string sql = @"SELECT d.num_begin AS realamount, d.num_deposit AS deposit,
                                ISNULL((SELECT TOP 1 i.num_deposit FROM t_hq_m_type_integral i WHERE i.ch_typeno = d.ch_typeno AND i.num_begin = d.num_begin), 0) AS point,
                                '充' + CONVERT(VARCHAR(20), d.num_begin) + '送' + CONVERT(VARCHAR(20), d.num_deposit) AS memo
                            FROM t_hq_m_type_deposit d JOIN t_hq_m_member m ON LTRIM(RTRIM(m.ch_typeno)) = LTRIM(RTRIM(d.ch_typeno))
                            WHERE m.vch_memberno = @memberno AND LEFT(d.ch_depositno, 2) NOT IN ('MZ','MD','MB')
                            ORDER BY d.num_begin";
                response.Data = _helper.FillTable(sql, new SqlParameter[] { new SqlParameter("@memberno", SqlValue(request.Data.ch_memberno)) }).ToList<MemberQueryDepositPresentResponse>().ToList();
                ReleaseLock();
                // The lock is released before the empty check. No matching rules gives a failed
                // response.
                if (response.Data.Count == 0)
                {
                    return response.ToFailed("查无充值赠送！");
                }
                return response.ToSuccess("操作成功", response.Data);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询充值赠送失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 查询会员充值流水
        /// </summary>
        /// <param name="request">查询请求</param>
        /// <returns>返回会员充值流水的json</returns>
        public string QueryDepositFlow<T>(T request) where T : Request<MemberQueryDepositFlow>
        {
            var response = new Response<List<MemberQueryDepositFlowResponse>>();
            response.Data = new List<MemberQueryDepositFlowResponse>();
            try
            {
                if (!GetLock())
                {
                    return new Response<MemberQueryDepositFlowResponse>().ToFailed(_systemBusyMsg);
                }
                //查询会员最近12个月的充值流水
                string sql = "SELECT A.vch_memberno AS vch_memberno, num_deposit,num_realamount,ch_deposit_mode, ch_pay_mode,A.vch_operID AS vch_operID, A.dt_operdate AS dt_operdate,\r\n          vch_memo , B.vch_cardno AS cardnumber, B.vch_cardno AS vch_cardno,vch_computer , \r\n          CASE WHEN a.vch_operID =  '0000' THEN '系统操作员' WHEN A.ch_branchno = '0000' then ( SELECT vch_operator FROM cybr_sys_operator WHERE vch_operID = a.vch_operID ) ELSE\r\n          ( SELECT vch_empname FROM cybr_sys_emp WHERE vch_empno = a.vch_operID AND ch_branchno = a.ch_branchno) END AS vch_opername\r\n    FROM t_hq_m_deposit A, t_hq_m_member B\r\n     WHERE A.vch_memberno = B.vch_memberno \r\n     AND A.vch_memberno = @memberno\r\n     AND A.dt_operdate <= GETDATE()\r\n    AND A.dt_operdate >= CONVERT(DATETIME,CONVERT(VARCHAR(10),DATEADD(MONTH,-12,GETDATE()),120) + ' 00:00:00')";
                // The window runs from midnight twelve months before today up to now. Operator
                // name: operator '0000' shows the fixed system label; rows from branch '0000' look
                // the name up in cybr_sys_operator, and all others in cybr_sys_emp for the same
                // branch.
                var memberno = new SqlParameter()
                {
                    ParameterName = "@memberno",
                    Value = request.Data.ch_memberno,
                    SqlDbType = SqlDbType.VarChar,
                    Size = 20
                };
                // Rows are mapped to MemberQueryDepositFlowResponse by column name. An empty
                // result still returns success with an empty list.
                var queryResult = _helper.FillTable(sql, new SqlParameter[] { memberno }).ToList<MemberQueryDepositFlowResponse>();
                response.Data = queryResult.ToList();

                ReleaseLock();
                return response.ToSuccess("操作成功", response.Data);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询会员充值流水失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 会员获取代金券接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Ticket<T>(T request) where T : Request<MemberTicket>
        {
            //没有数据的话会返回空数组
            var response = new Response<List<MemberTicketInfoResponse>>() { Code = Codes.SUCCESS, Message = "操作成功" };

            try
            {
                // No lock is taken here. An empty member number skips the query and returns the
                // success response as it was built.
                if (!string.IsNullOrEmpty(request.Data.ch_memberno))
                {

                    // Besides the date window, this query checks the time of day as HH:mm text,
                    // with null start and end times defaulting to 00:00 and 23:59. Example: a
                    // ticket limited to 11:00–14:00 is returned at 12:30 but not at 15:00.
                    var queryStr = @"SELECT 'memberno' = a.vch_memberno,    
		                     'ticketno' = a.ch_ticketno,   
                             'ticket'   = a.num_ticket,   --券额
                             'amt'      = a.num_amt,	  --消费额	   
                             'sdate'    = CONVERT( VARCHAR(10),a.dt_begin,120),   
                             'edate'    = CONVERT ( VARCHAR(10),a.dt_end,120),   
                             'stime'=isnull(convert( varchar(5),a.dt_stime,108),'00:00'),
                             'etime'=isnull(convert( varchar(5),a.dt_etime,108),'23:59'),
                              'payno'    = ISNULL(a.ch_payno,''),   
                             'cost'     = ISNULL(a.num_cost,0),   
                             'branchno' = ISNULL(a.ch_branchno,''),   
                             'flag'     = a.ch_flag,   
                             'operid'   = c.vch_operid,   
                             'operdate' = c.dt_operdate,
		                     'member'	= b.vch_member,
                             'cardno'   = b.vch_cardno,
		                     'ticketname' = 	c.vch_ticketname			
                        FROM t_m_member_ticket a,t_hq_m_member b ,t_m_member_ticket_master c
                       WHERE a.vch_memberno = b.vch_memberno
	                    and a.ch_ticketno = c.ch_ticketno
                         and a.vch_memberno =@memberno  
	                    AND ch_flag = 'N'
	                    and convert( varchar(10),a.dt_begin,120) <=  convert( varchar(10),getdate(),120)
	                    and convert( varchar(10),a.dt_end,120) >= convert( varchar(10),getdate(),120)
	                    and isnull(convert( varchar(5),a.dt_stime,108),'00:00') <=  convert( varchar(5),getdate(),108)
	                    and isnull(convert( varchar(5),a.dt_etime,108),'23:59') >= convert( varchar(5),getdate(),108) 
	                    ORDER BY sdate    ";
                    var queryResult = _helper.FillTable(queryStr, new SqlParameter[] { new SqlParameter("@memberno", request.Data.ch_memberno) }).ToList<MemberTicketInfoResponse>();
                    response.Data = queryResult.ToList();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported inside the JSON, with Codes.FAILED and the exception
                // message, instead of being thrown to the caller.
                response.Code = Codes.FAILED;
                response.Message = ex.Message;
            }
            return response.ToJson();
        }


        /// <summary>
        /// 获得会员充值记录列表
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="branchNo">门店编号</param>
        /// <returns></returns>
        public DataTable GetMemeberRecharge(string startTime, string endTime, string branchNo)
        {
            string sql = string.Empty;
            // Sums num_realamount per pay mode over deposit-mode '1' rows with a positive real
            // amount at the branch since startTime. A non-empty endTime adds an exclusive upper
            // bound.
            if (string.IsNullOrEmpty(endTime))
            {
                sql = @"select ch_pay_mode as ch_paymodeno,pay.vch_paymode as vch_paymode,sum(num_realamount) as amount From t_hq_m_deposit as mm
                           left join cybr_bt_paymode pay on mm.ch_pay_mode=pay.ch_paymodeno
                           where ch_deposit_mode='1'and num_realamount>0
                           and ch_branchno=@branchNo and dt_operdate>=@startTime
                           group by ch_pay_mode,pay.vch_paymode";
            }
            else
            {
                sql = @"select ch_pay_mode as ch_paymodeno,pay.vch_paymode as vch_paymode,sum(num_realamount) as amount From t_hq_m_deposit as mm
                           left join cybr_bt_paymode pay on mm.ch_pay_mode=pay.ch_paymodeno
                           where ch_deposit_mode='1'and num_realamount>0
                           and ch_branchno=@branchNo and dt_operdate>=@startTime and dt_operdate<@endTime
                           group by ch_pay_mode,pay.vch_paymode";
            }
            // @endTime is bound even when the chosen query does not reference it. The result is
            // the grouped DataTable, one row per pay mode.
            var dt = _helper.FillTable(sql, new SqlParameter[] {
                new SqlParameter("@branchNo", SqlValue(branchNo)),
                new SqlParameter("@startTime", SqlValue(startTime)),
                new SqlParameter("@endTime", SqlValue(endTime))
            });
            return dt;
        }
    }
}
