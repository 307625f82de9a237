/*
 * Exposes a connection check and a named parameter lookup by delegating to a CommonDAL stored in a
 * static field that the first constructor call creates.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class CommonBLL
    {
        private static JALVINO.MobilePOS.DAL.CommonDAL _dal;

        public CommonBLL()
        {
            if (_dal == null)
            {
                _dal = new CommonDAL();
            }
        }

        #region 参数信息接口

        /// <summary>
        /// 检查网络连接
        /// </summary>
        /// <returns></returns>
        public bool CheckConnection()
        {
            return _dal.CheckConnection();
        }

        /// <summary>
        /// Returns the DAL's value for the named parameter as a string; DaySumBLL reads its service
        /// port through the same DAL lookup.
        /// </summary>
        public string GetParameterByName(string parameter)
        {
            return _dal.GetParameterByName(parameter);
        }

        #endregion
    }
}
