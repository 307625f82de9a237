/*
 * GET endpoints that let an HTTP caller open client dialogs through
 * DialogUtil.OpenFormFromAPICall, each returning the string "1" whatever the dialog's outcome.
 */
using System.Net.Http;
using System.Web.Http;
using JalviNo.Dinner.WCT3.Client.CallDialogs;
using JalviNo.Dinner.WCT3.ClientService.Helper;

namespace JalviNo.Dinner.WCT3.Client
{
    public class MsgController : ApiController
    {
        [HttpGet]
        public string Upload()
        {
            DialogUtil.OpenFormFromAPICall(typeof (UploadDialog));
            return "1";
        }

        [HttpGet]
        public string WCTConfig()
        {
            // WCTConfig here is the form type, which shares the action's name.
            DialogUtil.OpenFormFromAPICall(typeof(WCTConfig));
            return "1";
        }
        [HttpGet]
        public string CheckChange()
        {
            return "1";

        }
    }
}
