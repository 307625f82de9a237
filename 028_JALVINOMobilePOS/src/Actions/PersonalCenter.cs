/*
 * Answers the personal-center bill query by handing the request to the XSK PersonalCenterService
 * made in the constructor and returning its string as is.
 */
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.Actions.Services;

namespace JALVINO.MobilePOS.Actions
{
    public class PersonalCenter : ActionBase
    {
        private IPersonalCenterService _service;
        /// <summary>
        /// 初始化
        /// </summary>
        public PersonalCenter()
            : base()
        {
            this._service = new Services.XSK.PersonalCenterService();
        }

        /// <summary>
        /// 我的账单查询
        /// </summary>
        public string MyBill<T>(T request)
            where T : Request<PersonalCenterMyBill>
        {
            return _service.MyBill(request);
        }
    }
}
