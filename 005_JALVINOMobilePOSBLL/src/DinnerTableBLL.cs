/*
 * Routes table operations to a DinnerTableDAL held in a static field that the first constructor
 * call creates. The operations are locking, opening and its check, modifying or cancelling an
 * opened table, merging, and changing tables. Each method is generic over a Request of its own
 * payload type, so the compiler rejects a request built for a different operation. Each returns
 * the DAL's string reply untouched.
 */
namespace JALVINO.MobilePOS.BLL
{
    using JALVINO.MobilePOS.ServiceModel;
    using JALVINO.MobilePOS.DAL;
    using System.Linq.Expressions;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Model.ServiceModel;

    public class DinnerTableBLL
    {
        private static JALVINO.MobilePOS.DAL.DinnerTableDAL _dal;

        public DinnerTableBLL()
        {
            if (_dal == null)
            {
                _dal = new DinnerTableDAL();
            }
        }

        /// <summary>
        /// Lock requests carry a TableManageTableLock payload, and the DAL's string reply is the
        /// whole result.
        /// </summary>
        public string TableLock<T>(T request) where T : Request<TableManageTableLock>
        {
            return _dal.TableLock<T>(request);
        }

        /// <summary>
        /// 餐台开台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OpenTableCheck<T>(T request) where T : Request<TableManageOpenTableCheck>
        {
            // OpenTableCheck and OpenTable share a summary but take different payload types, so
            // each goes to its own DAL method.
            return _dal.OpenTableCheck<T>(request);
        }

        /// <summary>
        /// 餐台开台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OpenTable<T>(T request) where T : Request<TableManageOpenTable>
        {
            return _dal.OpenTable<T>(request);
        }

        /// <summary>
        /// 修改开台单
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ModifyOpenedTable<T>(T request) where T : Request<TableManageModifyOpenedTable>
        {
            // Modifying an opened table needs a TableManageModifyOpenedTable payload; nothing is
            // validated before the DAL call.
            return _dal.ModifyOpenedTable<T>(request);
        }

        /// <summary>
        /// 取消开台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string CancelOpenedTable<T>(T request) where T : Request<TableManageCancelOpenedTable>
        {
            return _dal.CancelOpenedTable<T>(request);
        }

        /// <summary>
        /// 拼台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string MergeTable<T>(T request) where T : Request<TableManageMergeTable>
        {
            return _dal.MergeTable<T>(request);
        }

        /// <summary>
        /// 换台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ChangeTable<T>(T request) where T : Request<TableManageChangeTable>
        {
            return _dal.ChangeTable<T>(request);
        }
    }
}
