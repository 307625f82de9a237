/*
 * Builds the list of discount plans in effect right now, each paired with its per-small-type
 * discount rows, and returns it as a response string. It first takes the BaseDAL lock and answers
 * with the system-busy message when the lock is not granted. It then runs one query for the active
 * plans plus one more query per plan for its details. Dates, weekdays and times of day are all
 * checked against the database server's clock through GETDATE().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;


using EVMETOR.Core;
using JALVINO.MobilePOS.Common;
using JALVINO.Tool.DB;
using JALVINO.Tool.Common;
using JALVINO.MobilePOS.ServiceModel;


namespace JALVINO.MobilePOS.DAL
{
    public class DisCountsDAL:BaseDAL
    {
        /// <summary>
        /// 数据库操作助手
        /// </summary>
        private SqlHelper _helper;
        public DisCountsDAL()
        {
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }


        /// <summary>
        /// 获取折扣方案列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string GetPlanDiscountList<T>(T request) where T:Request <DefaultRequest>
        {
            Response<List<PlanDiscountResponse>> res = new Response<List<PlanDiscountResponse>>();

            try
            {
                // When the lock is not granted, the method returns at once with
                // BaseDAL._systemBusyMsg and runs no query.
                if (!GetLock())
                {
                    return new Response<List<PlanDiscountResponse>>().ToFailed(BaseDAL._systemBusyMsg);
                }

                // A plan is active when today's date, compared as yyyy-mm-dd text, lies within
                // dt_begin..dt_end, when today's weekday flag is 'Y', and when the current time
                // falls in its window. The seven flags are joined Sunday first and indexed by
                // datepart(weekday); with DATEFIRST making Sunday day 1, a Wednesday reads the
                // fourth character, ch_wed. A window whose begin is later than its end, such as
                // 22:00:00 to 02:00:00, crosses midnight and so matches both 23:30 and 01:00.
                string sql = @"SELECT cybr_bt_project.ch_projectno,    -- 代码
                            cybr_bt_project.vch_projectname,   -- 折扣方案名称
                            cybr_bt_project.ch_dishflag,		-- 参照菜品折扣属性
                            100 int_service_discount  -- 服务费折扣率
                            FROM cybr_bt_project   
                            WHERE LTrim(RTrim(ch_projectno)) LIKE '%' AND vch_projectname LIKE '%' and 
                            CONVERT(varchar(100), GETDATE(), 23)
                            BETWEEN CONVERT(varchar(100), dt_begin, 23) AND CONVERT(varchar(100), dt_end, 23)
                            and (substring(ch_sun  + ch_mon + ch_tues + ch_wed + ch_thurs + ch_friday + ch_sat, datepart(weekday,getdate()),1) = 'Y')
                            AND (
                            (CONVERT(varchar(100), dt_begintime, 24) > CONVERT(varchar(100), dt_endtime, 24)
                            and (CONVERT(varchar(100), GETDATE(), 24) between CONVERT(varchar(100), dt_begintime, 24) and '23:59:59' 
                            or CONVERT(varchar(100), GETDATE(), 24) between '00:00:00' and CONVERT(varchar(100), dt_endtime, 24) )
                            )
                            OR ( 
                            CONVERT(varchar(100), GETDATE(), 24) between CONVERT(varchar(100), dt_begintime, 24) and CONVERT(varchar(100), dt_endtime, 24) ))";
                IList<Cybr_bt_project> plans = _helper.FillTable(sql).ToList<Cybr_bt_project>();

                //返回列表
                List<PlanDiscountResponse> ret = new List<PlanDiscountResponse>();
                foreach (Cybr_bt_project plan in plans)
                {
                    //新建当前方案的结果
                    PlanDiscountResponse current = new PlanDiscountResponse();
                    current.master = plan;

                    //小类按照直属大类分组排列
                    sql = @" Select  ch_projectno=@ProjectNo,	-- 方案代码
 	                                         	t.ch_typeno,		-- 菜品小类编码
 	                                         	t.vch_typename,		-- 小类名称
 	                                         	t.ch_seriesno,		-- 大类编码
 	                                         	(SELECT s.vch_seriesname from cybr_bt_dish_series s WHERE t.ch_seriesno=s.ch_seriesno) as  vch_seriesname,	-- 大类名称
 	                                         	d.int_discount as int_discount	-- 折扣值
 	                                            from cybr_bt_dish_type t LEFT JOIN cybr_bt_project_detail d 
 	                                         	ON d.ch_typeno = t.ch_typeno AND LTrim(RTrim(d.ch_projectno)) =@ProjectNo	
 	                                            order by t.ch_seriesno,t.ch_typeno";
                    // Every dish small type comes back for each plan, left-joined to that plan's
                    // detail rows, so a type the plan does not cover has a NULL int_discount.
                    // Ordering by series and then type keeps small types grouped under their big
                    // category. A NULL plan code is sent as an empty string.
                    SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@ProjectNo", (object)plan.ch_projectno ?? string.Empty) };
                    List<Cybr_bt_project_detail> details = _helper.FillTable(sql, parameters).ToList<Cybr_bt_project_detail>().ToList();
                    current.details = details;

                    ret.Add(current);
                }

                // The finally block also runs after either return, so ReleaseLock is reached on
                // every way out of the method.
                ReleaseLock();
                return res.ToSuccess("获取方案折扣列表成功", ret);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                // On any exception, the failure text carries the full exception string, including
                // its stack trace.
                return res.ToFailed("获取方案折扣列表失败： " + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }


        /// <summary>
        /// 整单折扣
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Whole<T>(T request) where T : Request<DisCountsWhole>
        {
            return string.Empty;
        }


        /// <summary>
        /// 方案折扣
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Project<T>(T request) where T : Request<DisCountsProject>
        {
            return string.Empty;
        }


        /// <summary>
        /// 会员折扣
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Member<T>(T request) where T : Request<DisCountsMember>
        {
            return string.Empty;
        }


        /// <summary>
        /// 折扣权限验证
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string CheckLimit<T>(T request) where T : Request<DisCountsCheckLimit>
        {
            return string.Empty;
        }
    }
}
