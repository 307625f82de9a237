/*
 * Forwards member charge-account queries to the XSK MemberHungService created with each instance
 * and returns its string unchanged; this class has no BLL path.
 */
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.Actions.Services;
using JALVINO.MobilePOS.BLL;

namespace JALVINO.MobilePOS.Actions
{
    public class MemberHung : ActionBase
    {
        private IMemberHungService _imemberHungService;

        /// <summary>
        /// 初始化
        /// </summary>
        public MemberHung()
            : base()
        {
            this._imemberHungService = new Services.XSK.MemberHungService();
        }

        /// <summary>
        /// 会员挂账查询
        /// </summary>
        public string Query<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.MemberHungQuery>
        {
            return _imemberHungService.Query(request);
        }
    }
}
