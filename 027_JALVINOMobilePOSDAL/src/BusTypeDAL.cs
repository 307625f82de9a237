/*
 * Reads every row of cybr_bt_bustype and maps it to BusTypeModel objects. The columns are aliased
 * to Bustype, Name and Begin so they line up with the model by name.
 */
namespace JALVINO.MobilePOS.DAL
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Runtime.CompilerServices;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Common;
    using JALVINO.MobilePOS.Model.ServiceModel;
    using JALVINO.Tool.DB;

    public class BusTypeDAL
    {
        private SqlHelper _helper;

        public BusTypeDAL()
        {
            if (this._helper == null)
            {
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        public IList<BusTypeModel> GetAll()
        {
            // Begin is bracketed because BEGIN is a reserved word in T-SQL.
            string cmdText = "select [ch_bustype] AS Bustype,[vch_name] AS Name,[dt_begin] AS [Begin] from cybr_bt_bustype";
            return this._helper.FillTable(cmdText, null).ToList<BusTypeModel>();
        }
    }
}
