/*
 * Creates a BillNoDAL on first construction and keeps it in a static field that all instances
 * share; the class exposes no operations on it.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class BillNoBLL
    {
        private static JALVINO.MobilePOS.DAL.BillNoDAL _dal;

        public BillNoBLL()
        {
            if (_dal == null)
            {
                _dal = new BillNoDAL();
            }
        }
    }
}
