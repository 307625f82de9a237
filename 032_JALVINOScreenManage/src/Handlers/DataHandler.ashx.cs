/*
 * Serves the JSON data behind a dashboard screen. Each request names an action in the query
 * string, and ProcessRequest routes it to one private method. That method reads its parameters,
 * calls one ScreenDataBLL query and wraps the answer in a ResponseResult. Branch actions read a
 * branchno, and usually a count, from a JSON object sent as the request body; headquarters actions
 * read only a count, or nothing. Errors from reading input or querying are caught in each action
 * method and turned into a ResponseResult with Success false and a message naming the query, so a
 * failing query still gets a JSON reply. Configuration is initialised on demand before dispatch,
 * and every method builds its own ScreenDataBLL; the class declares no fields, so actions share no
 * state.
 */
using System;
using System.Web;
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;

namespace JALVINO.Screen.Manage.Handlers
{
    /// <summary>
    /// Derives from BaseHandler to get InitConfig and answers every action with one serialized
    /// ResponseResult.
    /// </summary>
    public class DataHandler : BaseHandler, IHttpHandler
    {
        /// <summary>
        /// Dispatches on the case-sensitive "action" query value. For example, ?action=BranchTrend
        /// reaches GetBranchTrend, while ?action=branchtrend or a missing action matches no case.
        /// In that case the default-constructed ResponseResult is serialized as it is.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            // InitConfig runs only while Config.Current has no connection string, and it must come
            // before any query below. Once a connection string is present, later requests skip it.
            if (string.IsNullOrEmpty(Config.Current.ConnectionString))
                InitConfig();
            // The content type is set before the single write, so failure results are labelled as
            // JSON too.
            context.Response.ContentType = "application/json";
            string action = context.Request.QueryString["action"];
            // Stays the default instance when no case below matches.
            ResponseResult result = new ResponseResult();
            switch (action)
            {
                case "BranchName":
                    result = BranchName(context);
                    break;
                case "BranchAdvertising":
                    result = BranchAdvertising(context);
                    break;
                case "BranchDishSpecial":
                    result = BranchDishSpecial(context);
                    break;
                case "BranchDishSales":
                    result = BranchDishSales(context);
                    break;
                case "HeadQuartersName":
                    result = HeadQuartersName(context);
                    break;
                case "HeadQuartersDishSales":
                    result = HeadQuartersDishSales(context);
                    break;
                case "HeadQuartersBranchSales":
                    result = HeadQuartersBranchSales(context);
                    break;
                case "HeadQuartersTypeSales":
                    result = HeadQuartersTypeSales(context);
                    break;
                case "HeadQuartersStatistics":
                    result = HeadQuartersStatistics(context);
                    break;
                case "HeadQuartersAreaSales":
                    result = HeadQuartersAreaSales(context);
                    break;
                case "HeadQuartersRecharge":
                    result = HeadQuartersRecharge(context);
                    break;
                case "HeadQuartersDishSalesChart":
                    result = HeadQuartersDishSalesChart(context);
                    break;
                case "HeadQuartersTypeSalesChart":
                    result = HeadQuartersTypeSalesChart(context);
                    break;
                case "HeadQuartersTrend":
                    result = HeadQuartersTrend(context);
                    break;
                case "BranchDishSpecialSales":
                    result = BranchDishSpecialSales(context);
                    break;
                case "BranchDishSalesChart":
                    result = BranchDishSalesChart(context);
                    break;
                case "BranchTypeSalesChart":
                    result = BranchTypeSalesChart(context);
                    break;
                // The last three branch actions (BranchMemberTypeRecharge, BranchTrend and
                // BranchStatistics) map to methods with a Get prefix. Clients must send the action
                // string shown in the case label, not the method name.
                case "BranchMemberTypeRecharge":
                    result = GetBranchMemberTypeRecharge(context);
                    break;
                case "BranchTrend":
                    result = GetBranchTrend(context);
                    break;
                case "BranchStatistics":
                    result = GetBranchStatistics(context);
                    break;
                case "SystemIsHQ":
                    result = SystemIsHQ(context);
                    break;
            }
            // Single write point: every path, whether success, caught failure or unknown action,
            // ends here with the serialized result.
            context.Response.Write(JsonHelper.ObjectToJson(result));
        }

        /// <summary>
        /// Reports whether the system runs as headquarters. Two product names answer true at once;
        /// any other product asks GetSystemIsHQ. The request itself is never read.
        /// </summary>
        ResponseResult SystemIsHQ(HttpContext context)
        {
            // The query object is built outside the try here and in every action method below, so
            // only errors from parsing and querying become failed results.
            var bll = new ScreenDataBLL();
            var result = new ResponseResult();
            try
            {
                // If ProductName is null, the Equals call throws, and the catch reports a failure
                // instead of falling through to the database lookup.
                if (Config.Current.ProductName.Equals("XSK3") || Config.Current.ProductName.Equals("HSK9"))
                {
                    result = new ResponseResult
                    {
                        Success = true,
                        Data = true
                    };

                    // The early return skips the GetSystemIsHQ query entirely for these two
                    // products.
                    return result;
                }
                // Whatever GetSystemIsHQ returns is passed to the client unchanged as Data.
                var data = bll.GetSystemIsHQ();
                result = new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                // The message is the operation name, then 查询失败 ("query failed"), then the
                // exception text. Every action method in this class builds its failure message the
                // same way.
                result = new ResponseResult
                {
                    Success = false,
                    Message = "GetSystemIsHQ查询失败:" + ex.Message.ToString()
                };
            }
            return result;
        }


        /// <summary>
        /// 分店统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetBranchStatistics(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                // The form collection is rendered as URL-encoded text, decoded and parsed as one
                // JSON object. So the request body must itself be that JSON, for example
                // {"branchno":"001","count":10}. All branch and headquarters methods that take
                // input read it this way.
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                // The cast throws if the parsed value is not a JObject, for example a JSON array,
                // and the catch turns that into a failed result.
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                // A missing branchno key yields a null token, so ToString throws. The request then
                // fails with the GetBranchStatistics message instead of querying with an empty
                // branch.
                string branchno = obj["branchno"].ToString();
                var dataBranchStat = bll.GetBranchStatistics(branchno);
                return new ResponseResult
                {
                    Success = true,
                    Data = dataBranchStat
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchStatistics查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店营业日曲线
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetBranchTrend(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                // Only branchno is read; a count in the body is ignored for the trend.
                string branchno = obj["branchno"].ToString();
                var data = bll.GetBranchTrend(branchno);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchTrend查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店会员卡类型充值统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetBranchMemberTypeRecharge(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                // count must be an integer string. "10" gives 10, while "1.5" or "ten" throws
                // FormatException and a value beyond the Int32 range throws OverflowException.
                // Both cases are reported as failures.
                int count = Convert.ToInt32(obj["count"].ToString());
                // branchno and count are passed through unchanged. No range check happens here, so
                // 0 or negative counts reach the query layer.
                var datas = bll.GetBranchMemberTypeRecharge(branchno, count);
                return new ResponseResult
                {
                    Success = true,
                    Data = datas
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchMemberTypeRecharge查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店菜类销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult BranchTypeSalesChart(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                int count = Convert.ToInt32(obj["count"].ToString());
                // This action calls GetBranchTypeSales, while its failure message names
                // GetBranchTypeSalesChart; search for both names when tracing it.
                var data = bll.GetBranchTypeSales(branchno, count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchTypeSalesChart查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店菜品销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult BranchDishSalesChart(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                int count = Convert.ToInt32(obj["count"].ToString());
                // Takes the same input as BranchTypeSalesChart: a branchno plus an integer count.
                var data = bll.GetBranchDishSalesChart(branchno, count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchDishSalesChart查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 本店特价菜销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult BranchDishSpecialSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                int count = Convert.ToInt32(obj["count"].ToString());

                // Differs from BranchDishSpecial, which calls GetBranchDishSpecial with count used
                // as a page size. This method calls the special-dish sales query instead.
                var datas = bll.GetBranchSpecialDishSales(branchno, count);
                return new ResponseResult
                {
                    Success = true,
                    Data = datas
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchDishSpecialSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 营业额曲线
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersTrend(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                // Takes no input: the request body is never parsed, so an empty or non-JSON body
                // still succeeds. The trend is not filtered by branch or count here.
                var data = bll.GetHeadQuartersTrend();
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersTrend查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总部菜类销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersTypeSalesChart(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                // Headquarters queries read only count; any branchno in the body is ignored.
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // The count is forwarded unchanged, with the same integer rules as the branch
                // methods.
                var data = bll.GetHeadQuartersTypeSalesChart(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersTypeSalesChart查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总部菜品销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersDishSalesChart(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // Same input as HeadQuartersTypeSalesChart, but the dish-level chart query is
                // called.
                var data = bll.GetHeadQuartersDishSalesChart(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersDishSalesChart查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店会员充值统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersRecharge(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // Only count is read; the recharge figures are not narrowed to a branch here.
                var data = bll.GetHeadQuartersRecharge(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersRecharge查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店区域销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersAreaSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // Only count is read and forwarded to the area query.
                var data = bll.GetHeadQuartersAreaSales(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersAreaSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店实况统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersStatistics(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                // Like HeadQuartersTrend, this reads nothing from the request, so it cannot fail
                // on bad input, only on the query.
                var data = bll.GetHeadQuartersStatistics();
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersStatistics查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店菜类销售统计
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersTypeSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // Differs from HeadQuartersTypeSalesChart only in the query it calls; both take a
                // single count.
                var data = bll.GetHeadQuartersTypeSales(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersTypeSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店分店销售排行
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersBranchSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // type is parsed the same way as count and passed on as the second argument. Its
                // meaning is left to GetHeadQuartersBranchSales. Both keys must be present as
                // integer strings, or the request fails.
                int type = Convert.ToInt32(obj["type"].ToString());
                var data = bll.GetHeadQuartersBranchSales(count, type);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersBranchSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总店菜品销售排行
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult HeadQuartersDishSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                int count = Convert.ToInt32(obj["count"].ToString());
                // The ranking query receives only count; no branch filter exists for this action.
                var data = bll.GetHeadQuartersDishSales(count);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersDishSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 总部企业名称
        /// </summary>
        /// <returns></returns>
        ResponseResult HeadQuartersName(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                // No input is read; the name comes entirely from the query layer.
                var data = bll.GetHeadQuartersName();
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetHeadQuartersName查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店菜品销售排行
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult BranchDishSales(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                int count = Convert.ToInt32(obj["count"].ToString());
                // A ranking query with the same input shape as BranchDishSalesChart: a branchno
                // and an integer count.
                var datas = bll.GetBranchDishSales(branchno, count);
                return new ResponseResult
                {
                    Success = true,
                    Data = datas
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchDishSales查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店特价菜
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult BranchDishSpecial(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                // The client's count field is handed to GetBranchDishSpecial as its page-size
                // argument.
                int pageSize = Convert.ToInt32(obj["count"].ToString());
                var datas = bll.GetBranchDishSpecial(branchno, pageSize);
                return new ResponseResult
                {
                    Success = true,
                    Data = datas
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchDishSpecial查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 投放广告
        /// </summary>
        /// <returns></returns>
        ResponseResult BranchAdvertising(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                // Only branchno is read; whatever GetBranchAdvertising returns for that branch
                // becomes Data.
                var list = bll.GetBranchAdvertising(branchno);
                return new ResponseResult
                {
                    Success = true,
                    Data = list
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchAdvertising查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 分店名称
        /// </summary>
        /// <returns></returns>
        ResponseResult BranchName(HttpContext context)
        {
            var bll = new ScreenDataBLL();
            try
            {
                string queryString = System.Web.HttpUtility.UrlDecode(context.Request.Form.ToString());
                var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
                string branchno = obj["branchno"].ToString();
                // A missing branchno fails before this call, as in GetBranchStatistics.
                var data = bll.GetBranchName(branchno);
                return new ResponseResult
                {
                    Success = true,
                    Data = data
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetBranchName查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// Returns false, so ASP.NET creates a new handler for each request instead of pooling one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
