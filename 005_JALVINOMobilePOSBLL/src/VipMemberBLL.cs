/*
 * Forwards each typed member request unchanged to one shared VipMemberDAL and returns its string
 * result.
 */
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.BLL
{
	public class VipMemberBLL
	{
        /// <summary>
        /// Static, so every VipMemberBLL uses the same DAL, which is created only while it is still
        /// null at construction.
        /// </summary>
        private static VipMemberDAL _dal;

        public VipMemberBLL()
        {
            if(_dal == null){
                _dal = new VipMemberDAL();
            }
        }

        public string Query<T>(T request) where T : Request<MemberQuery>
        {
            return _dal.Query<T>(request);
        }
        public string Ticket<T>(T request) where T : Request<MemberTicket>
        {
            return _dal.Ticket<T>(request);
        }

        public string QueryDepositPresent<T>(T request) where T : Request<MemberQueryDepositPresent>
        {
             return _dal.QueryDepositPresent<T>(request);
        }

        public string QueryDepositFlow<T>(T request) where T : Request<MemberQueryDepositFlow>
        {
            return _dal.QueryDepositFlow<T>(request);

        }
	}
}
