/*
 * Routes report requests by name to the matching data-access query and returns that query's string
 * result. All instances share one static ReportDAL, which the first constructor call creates, so
 * Query relies on a ReportBLL having been constructed.
 */
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.BLL
{
    public class ReportBLL
    {
        /// <summary>
        /// Shared by every ReportBLL instance and null until the first constructor runs; later
        /// instances reuse it.
        /// </summary>
        private static ReportDAL _dal;

        public ReportBLL()
        {
            if(_dal == null){
                _dal = new ReportDAL();
            }
        }

        public string Query<T>(T request) where T : Request<ReportQuery>
        {
            // Matching on ReportName is exact and case-sensitive, and a name not listed, including
            // null, falls to the default branch. Each branch except ServerTime passes the whole
            // request to the DAL.
            switch (request.Data.ReportName)
            {
                case "ServerTime":
                    return _dal.GetServerTime();
                case "ReportTimestamp":
                    return _dal.ReportTimestamp(request);
                case "ReportDishSale":
                    return _dal.ReportDishSale(request);
                case "ReportDishReturn":
                    return _dal.ReportDishReturn(request);

                case "ReportCheckout":
                    return _dal.ReportCheckout(request);
                case "ReportComprehensive":
                    return _dal.ReportComprehensive(request);
                    
                //其他图表接口(供前台绘制小票打印格式使用)
                case "BusinessBillQuery":
                    return _dal.BusinessBillQuery(request);//查询固定时间段的账单报表
                case "BusinessBillDetailQuery":
                    return _dal.BusinessBillDetailQuery(request);//查询固定时间段的账单细目报表
                case "PrintBillDataQuery":
                    return _dal.PrintBillDataQuery(request);//查询制定账单的所有结账方式的分类结算报表
                case "SettlementInfoQuery":
                    return _dal.SettlementInfoQuery(request);//查询制定账单的所有细目明细报表

                //餐桌状态查询
                case "QueryTableState":
                    return _dal.QueryTableState(request);//查询餐桌状态

                //小票页脚
                case "BillPrintFooter":
                    return _dal.BillPrintFooter(request);//查询小票页脚

                //查询账单总金额
                case "BillTotoalAmtQuery":
                    return _dal.QueryBillTotoalAmtQuery(request);//查询账单总金额
                    
                default:
                    // An unknown report name returns a failure response string with an
                    // unknown-report message rather than throwing, so callers always get a string
                    // back.
                    return new Response<DefaultRequest>().ToFailed("未知的报表");
            }
        }
    }
}
