/*
 * Lists mobile POS payment modes as a raw DataTable and updates a payment mode's state, through a
 * MobilePayModeDAL held in a static field created on first construction.
 */
namespace JALVINO.MobilePOS.BLL
{
    using System.Data;

    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class MobilePayModeBLL
    {
        private static JALVINO.MobilePOS.DAL.MobilePayModeDAL _dal;

        public MobilePayModeBLL()
        {
            if (_dal == null)
            {
                _dal = new MobilePayModeDAL();
            }
        }

        public System.Data.DataTable GetMobilePosPayMode()
        {
            return _dal.GetMobilePosPayMode();
        }

        /// <summary>
        /// The pay number and the new state are both strings passed through unchanged; the bool
        /// result is the DAL's.
        /// </summary>
        public bool UpdateMobilePosPayModeSate(string payNo, string isDo)
        {
            return _dal.UpdateMobilePosPayModeSate(payNo, isDo);
        }
    }
}
