/*
 * Forwards bill checking, bill cancelling and member-point payment checks to a CheckoutDAL shared
 * through a static field, which the first constructor call creates. Each method is generic over a
 * request type constrained to a Request of the matching payload. Each returns the DAL's string
 * result unchanged.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;

    public class CheckoutBLL
    {
        private static JALVINO.MobilePOS.DAL.CheckoutDAL _dal;

        public CheckoutBLL()
        {
            if (_dal == null)
            {
                _dal = new CheckoutDAL();
            }
        }

        /// <summary>
        /// 检查账单
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Check<T>(T request) where T : Request<SettleAccountCheck>
        {
            return _dal.Check<T>(request);
        }

        /// <summary>
        /// 退出账单
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Cancel<T>(T request) where T : Request<SettleAccountCancel>
        {
            return _dal.Cancel<T>(request);
        }

        /// <summary>
        /// Same pattern as Check and Cancel, but the request payload must be
        /// SettleAccountMemberPointPayCheck.
        /// </summary>
        public string MemberPointPayCheck<T>(T request) where T : Request<SettleAccountMemberPointPayCheck>
        {
            return _dal.MemberPointPayCheck<T>(request);
        }
    }
}
