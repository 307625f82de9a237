/*
 * Web API action filter that, after an action runs, appends CORS response headers allowing any
 * origin, the GET method, credentials and a fixed list of request headers.
 */
using System.Web.Http.Filters;

namespace JalviNo.Dinner.WCT3.Client
{
	public class CorsActionFilterAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuted(System.Web.Http.Filters.HttpActionExecutedContext actionExecutedContext)
		{
			base.OnActionExecuted(actionExecutedContext);
			// A null Response leaves nothing to add headers to, so returning here avoids a
			// NullReferenceException.
			if (actionExecutedContext.Response == null) return;
			actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Origin", "*");
			actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Methods", "GET");
			actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Credentials", "true");
			actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Headers", "Origin,Content-Type,Accept,token,X-Requested-With");
		}
	}
}
