/*
 * Forwards dish-warning cancel, add and query requests to one DishWarnBLL created with the action
 * and returns its string result as is. The payload type in each generic constraint decides which
 * requests each method accepts.
 */
namespace JALVINO.MobilePOS.Actions
{
    public class DishWarn : ActionBase
    {

        private JALVINO.MobilePOS.BLL.DishWarnBLL _dishWarnBLL;
        /// <summary>
        /// 初始化
        /// </summary>
        public DishWarn()
            : base()
        {
            this._dishWarnBLL = new JALVINO.MobilePOS.BLL.DishWarnBLL();
        }

        public string Cancel<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DishWarnCancel>
        {
            return this._dishWarnBLL.Cancel(request);
        }

        public string Add<T>(T request)
             where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DishWarnAdd>
        {
            return this._dishWarnBLL.Add(request);
        }

        /// <summary>
        /// Query needs no specific payload, only a DefaultRequest wrapper, unlike Cancel and Add.
        /// </summary>
        public string Query<T>(T request)
              where T : JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>
        {
            return _dishWarnBLL.Query(request);
        }
    }
}
