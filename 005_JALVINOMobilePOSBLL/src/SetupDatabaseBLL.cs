/*
 * Forwards a database setup call to one static SetupDatabaseDAL, which the first constructed
 * instance creates and later instances reuse.
 */
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.BLL
{
    public class SetupDatabaseBLL
    {
        private static SetupDatabaseDAL _dal;

        public SetupDatabaseBLL()
        {
            if(_dal == null){
                _dal = new SetupDatabaseDAL();
            }
        }

        public void SetupDatabase()
        {
            _dal.SetupDatabase();
        }
    }
}
