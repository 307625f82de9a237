/*
 * Looks up one parameter row (name, value, explanation) in t_hq_m_parameter by its name and
 * returns it as a VipServerParameterModel, or null when nothing matches. The constructor builds
 * the SqlHelper from the configured connection string that the lookup then uses.
 */
using System.Linq;
using System.Data.SqlClient;
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model;
using JALVINO.MobilePOS.Model.ServiceModel;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.DAL
{
    public class VipServerParameterDAL
    {
        private SqlHelper _helper;
        
        public VipServerParameterDAL()
        {
            if(_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// 查询单条
        /// </summary>
        /// <param name="parameterID">参数id</param>
        /// <returns></returns>
        public VipServerParameterModel GetSingleVipServerParameter(string parameterID)
        {

            // The column aliases give the model property names the rows are mapped onto.
            string sql = @"SELECT top 1 [vch_parameter] as VchParameter
      ,[vch_value] as VchValue
      ,[vch_explain] as VchExplain FROM t_hq_m_parameter
                            Where vch_parameter = @parameterID ";

            // A null id is sent as an empty string, so the parameter always carries a value.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@parameterID", (object)parameterID ?? string.Empty)
            };

            var models = _helper.FillTable(sql, parameters).ToList<VipServerParameterModel>();

            // TOP 1 yields at most one row, and an empty result returns null.
            if (models != null && models.Count > 0)
            {
                VipServerParameterModel model = models[0];

                return model;
            }
            else
                return null;
           
        }
    }
}
