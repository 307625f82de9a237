/*
 * Adds, cancels and queries dish warnings by handing typed requests to a DishWarnDAL held in a
 * static field that the first constructor call creates; each method returns the DAL's string.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class DishWarnBLL
    {
        private static JALVINO.MobilePOS.DAL.DishWarnDAL _dal;

        public DishWarnBLL()
        {
            if (_dal == null)
            {
                _dal = new DishWarnDAL();
            }
        }

        public string Cancel<T>(T request) where T : Request<DishWarnCancel>
        {
            return _dal.Cancel<T>(request);
        }

        public string Add<T>(T request) where T : Request<DishWarnAdd>
        {
            return _dal.Add<T>(request);
        }

        /// <summary>
        /// Query takes a plain DefaultRequest payload, while Add and Cancel need their own payload
        /// types.
        /// </summary>
        public string Query<T>(T request) where T : Request<DefaultRequest>
        {
            return _dal.Query<T>(request);
        }
    }
}
