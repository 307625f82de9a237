using System.Data.Common;
using Newtonsoft.Json.Linq;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Business;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model;

namespace JALVINO.MobilePOS.Actions.Services.OMS
{
    using System.Data.SqlClient;

    /// <summary>
    /// 与餐台相关的业务方法
    /// </summary>
    public class DinnerTableService
    {
    }
}
