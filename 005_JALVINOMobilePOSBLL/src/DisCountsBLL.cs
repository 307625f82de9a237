/*
 * Fetches plan discounts by passing a Request<DefaultRequest> to a DisCountsDAL kept in a static
 * field, created on first construction, and returns the DAL's string.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class DisCountsBLL
    {
        private static JALVINO.MobilePOS.DAL.DisCountsDAL _dal;

        public DisCountsBLL()
        {
            if (_dal == null)
            {
                _dal = new DisCountsDAL();
            }
        }

        /// <summary>
        /// 下载方案折扣
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string GetPlanDiscountList<T>(T request) where T : Request<DefaultRequest>
        {
            // Any request whose payload is DefaultRequest is accepted, and no filtering happens at
            // this layer.
            return _dal.GetPlanDiscountList<T>(request);
        }
    }
}
