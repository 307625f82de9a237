/*
 * Backs editing of the sold-out dish list. Lookups for dish series, dish types by series and paged
 * dishes let a client pick dishes, and save and delete send the picked list back. ProcessRequest
 * routes on a lower-case action from the query string and writes one JSON ResponseResult. Every
 * method builds its own ScreenDishOutBLL. Save and delete expect the body to be a JSON array of
 * DishSpecial items and act only on items whose Selected flag is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Tool.Common;

namespace JALVINO.Screen.Manage.Handlers
{
    /// <summary>
    /// Shares BaseHandler with the data handler, and initialises configuration on demand in the
    /// same way.
    /// </summary>
    public class DishHandler : BaseHandler, IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            if (string.IsNullOrEmpty(Model.Config.Current.ConnectionString))
                InitConfig();
            context.Response.ContentType = "application/json";
            string action = context.Request.QueryString["action"];
            ResponseResult result = new ResponseResult();
            // Action names here are lower-case and matched exactly; an unmatched action writes the
            // default ResponseResult.
            switch (action)
            {
                case "dishout":
                    result = GetDishOut(context);
                    break;
                case "dish":
                    result = GetDish(context);
                    break;
                case "dishseries":
                    result = GetDishSeries(context);
                    break;
                case "dishtype":
                    result = GetDishType(context);
                    break;
                case "save":
                    result = SaveDish(context);
                    break;
                case "delete":
                    result = DelDish(context);
                    break;
            }
            context.Response.Write(JsonHelper.ObjectToJson(result));
        }

        /// <summary>
        /// 删除沽清菜品
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult DelDish(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            var result = new ResponseResult();
            string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
            // The body is parsed as a JSON array of DishSpecial before the try, so an exception
            // here propagates out of ProcessRequest instead of returning Success false.
            var list = JsonHelper.JsonToObject<List<Model.DishSpecial>>(queryString);
            try
            {
                // Only items with Selected true are deleted. For example, three posted items with
                // one selected pass a one-item list; with none selected, an empty list is passed.
                list = list.Where(a => a.Selected).ToList();
                bll.DelDishOut(list);
                return new ResponseResult
                {
                    Success = true
                };
            }
            catch (Exception)
            {
                // Unlike the other methods, this failure carries no message, so the client sees
                // only Success false.
                return new ResponseResult
                {
                    Success = false
                };
            }
        }

        /// <summary>
        /// 保存沽清
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult SaveDish(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            var result = new ResponseResult();
            string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
            var list = JsonHelper.JsonToObject<List<Model.DishSpecial>>(queryString);
            try
            {
                // Filters the same way as DelDish: unselected items in the posted array are
                // dropped before saving.
                list = list.Where(a => a.Selected).ToList();
                bll.SaveDishOut(list);
                return new ResponseResult
                {
                    Success = true
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "SaveDish保存失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 获取菜品类别
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetDishType(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
            var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
            // The key is lower-case seriesno. JObject lookup is case-sensitive, so a body using
            // seriesNo, as GetDish expects, would leave this null. ToString would then throw
            // outside the try.
            string series = obj["seriesno"].ToString();
            try
            {
                var dishs = bll.GetDishType(series);
                return new ResponseResult
                {
                    Success = true,
                    Data = dishs
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetDishType查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 获取菜品系列
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetDishSeries(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            try
            {
                var dishSeries = bll.GetDishSeries();
                return new ResponseResult
                {
                    Success = true,
                    Data = dishSeries
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetDishSeries查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 获取菜品
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetDish(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            string queryString = HttpUtility.UrlDecode(context.Request.Form.ToString());
            var obj = (JObject)JsonHelper.JsonToObject<object>(queryString);
            // GetDish uses camelCase keys: seriesNo, typeNo, pageIndex and pageSize. All four must
            // be present, and the last two must be integer strings. Otherwise parsing throws
            // before the try is entered.
            string seriesNo = obj["seriesNo"].ToString();
            string typeNo = obj["typeNo"].ToString();
            int pageIndex = Convert.ToInt32(obj["pageIndex"].ToString());
            int pageSize = Convert.ToInt32(obj["pageSize"].ToString());
            try
            {
                // The paging values go to GetDishs unchanged; no bounds are checked here.
                var dishs = bll.GetDishs(seriesNo, typeNo, pageIndex, pageSize);
                return new ResponseResult
                {
                    Success = true,
                    Data = dishs
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetDish查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// 获取沽清菜品
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ResponseResult GetDishOut(HttpContext context)
        {
            var bll = new ScreenDishOutBLL();
            try
            {
                // Reads no request data, so only a query failure produces Success false.
                var dishs = bll.GetDishsOut();
                return new ResponseResult
                {
                    Success = true,
                    Data = dishs
                };
            }
            catch (Exception ex)
            {
                return new ResponseResult
                {
                    Success = false,
                    Message = "GetDishOut查询失败:" + ex.Message.ToString()
                };
            }
        }

        /// <summary>
        /// Returns false, so ASP.NET creates a new handler for each request.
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
