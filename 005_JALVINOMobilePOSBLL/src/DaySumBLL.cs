/*
 * Reads day-close error records from DaySumDAL. It also triggers a re-run of day close by posting
 * JSON to a local HTTP service whose port comes from CommonDAL's parameter lookup. Both DAL
 * objects live in static fields set together on first construction. ReDaySumUp reports success as
 * an empty string and failure as the service's message.
 */
namespace JALVINO.MobilePOS.BLL
{
    using System;
    using System.Data;
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using JALVINO.MobilePOS.Common;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class DaySumBLL
    {
        private static JALVINO.MobilePOS.DAL.DaySumDAL _dal;
        private static JALVINO.MobilePOS.DAL.CommonDAL _cdal;

        public DaySumBLL()
        {
            if (_dal == null)
            {
                _dal = new DaySumDAL();
                // _cdal is created inside the same null check as _dal, so both are set together by
                // the first constructor call.
                _cdal = new CommonDAL();
            }
        }

        /// <summary>
        /// 批量日结异常交易
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="branchNos"></param>
        /// <returns></returns>
        public DataTable DaySumUpErrorRecord(DateTime beginDate, DateTime endDate, string branchNos = "")
        {
            return _dal.DaySumUpErrorRecord(beginDate, endDate, branchNos);
        }

        /// <summary>
        /// 批量日结异常交易
        /// </summary>
        public string ReDaySumUp(string branchno, DateTime businessday, DateTime dtBegin, DateTime dtEnd)
        {
            // The port parameter is read on every call, so a changed setting takes effect on the
            // next request.
            string port = _cdal.GetParameterByName("MobileManagerBranchServerPort");
            var req = new
            {
                branchno = branchno,
                businessday = businessday,
                dtBegin = dtBegin,
                dtEnd = dtEnd
            };
            string url = string.Format("http://127.0.0.1:{0}/ReDaySumUpService/ReDaySumUp", port);
            string json = JsonConvert.SerializeObject(req);
            string data = WebHelper.InovkeQuery(json, url, "Post");

            JObject dataObj = (JObject)JsonConvert.DeserializeObject(data);
            // The reply must be a JSON object with a Success field whose text Convert.ToBoolean
            // accepts, such as True or False. On False the Message field is returned, so callers
            // treat an empty string as success.
            bool success = Convert.ToBoolean(dataObj["Success"].ToString());
            if (success)
            {
                return string.Empty;
            }
            else
            {
                return dataObj["Message"].ToString();
            }


        }


    }
}
