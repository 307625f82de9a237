/*
 * Passes report queries with a ReportQuery payload to a ReportBLL owned by each Report instance
 * and returns the BLL's string unchanged.
 */
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.BLL;

namespace JALVINO.MobilePOS.Actions
{
    public class Report : ActionBase
    {

        private ReportBLL _reportBLL;

        /// <summary>
        /// 初始化
        /// </summary>
        public Report()
            : base()
        {
            this._reportBLL = new ReportBLL();
        }

        public string Query<T>(T request)
              where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.ReportQuery>
        {
            return _reportBLL.Query(request);
        }
    }
}
