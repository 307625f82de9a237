namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// 报表数据访问：报表查询由 XSK 报表服务完成
    /// </summary>
    public class ReportDAL : JALVINO.MobilePOS.Actions.Services.XSK.ReportService
    {
    }
}
