using JALVINO.MobilePOS.Common;
using System.Collections.Generic;
using EVMETOR.Core.Data;
using System.Data.Common;

namespace JALVINO.MobilePOS.Business.XSK
{
    /// <summary>
    /// The ProductFlag attribute ties this service to the CookBook product code.
    /// </summary>
    [ProductFlag(ProductCodes.CookBook)]
    public class CookbookFormatService : ICookbookFormatService
    {
        /// <summary>
        /// The store database, opened by the constructor as ServiceBase opens it: SQLite when
        /// ClientType is "0", PostgreSQL otherwise.
        /// </summary>
        private IDatabaseHelper _dbHelper;

        public CookbookFormatService()
        {
            _dbHelper = Actions.Services.ServiceBase.OpenStoreDatabase();
        }

        /// <summary>
        /// 清除所有模板
        /// </summary>
        public void ClearAllFormat()
        {
            // The two deletes are passed together in one batch; neither statement takes
            // parameters, hence the null values.
            Dictionary<string, DbParameter[]> cmds =
                new Dictionary<string, DbParameter[]>();
            // Page details are deleted before their layouts, so detail rows never point at a
            // layout that has already gone.
            cmds.Add("DELETE FROM t_ipad_page_detail", null);
            cmds.Add("DELETE FROM t_ipad_page_layout", null);
            // This removes every saved menu page layout with no filter, so nothing in either table
            // survives the call.
            _dbHelper.ExecuteNonQuery(cmds);
        }
    }
}
