/*
 * Answers every table-management request with a failure. Each generic method ignores its request
 * and returns the string produced by ToFailed, always with the same fixed message saying the
 * function is not available in cart mode. None of these methods reads or writes the database, so
 * callers get a failed response whatever the request holds.
 */
using System.Data.SqlClient;


using JALVINO.MobilePOS.Common;
using JALVINO.Tool.DB;
using JALVINO.Tool.Common;
using JALVINO.MobilePOS.ServiceModel;


namespace JALVINO.MobilePOS.DAL
{
    public class DinnerTableDAL
    {
        /// <summary>
        /// 数据库操作助手
        /// </summary>
        private SqlHelper _helper;
        /// <summary>
        /// The helper is built per instance from MobilePosConfig's connection string.
        /// </summary>
        public DinnerTableDAL()
        {
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }


        /// <summary>
        /// 锁台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableLock<T>(T request)
            where T : Request<TableManageTableLock>
        {
            // Every method here uses this same Response<TableManageOpenTableCheck> type, whatever
            // the request's payload type is. The caller only receives the string returned by
            // ToFailed.
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 开台检查
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OpenTableCheck<T>(T request)
            where T : Request<TableManageOpenTableCheck>
        {
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 开台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OpenTable<T>(T request)
            where T : Request<TableManageOpenTable>
        {
            // The request is never read, so even a null request yields the same failure string as
            // a valid one.
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 开台后的修改台位费
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ModifyOpenedTable<T>(T request)
            where T : Request<TableManageModifyOpenedTable>
        {
            // Changing the table fee after opening is refused in the same way, and nothing is read
            // from the request.
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 取消桌台的开台状态
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string CancelOpenedTable<T>(T request)
            where T : Request<TableManageCancelOpenedTable>
        {
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 并台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string MergeTable<T>(T request)
            where T : Request<TableManageMergeTable>
        {
            // Merging fails the same way as every other operation here, so no table state changes
            // on this path.
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }


        /// <summary>
        /// 转台
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ChangeTable<T>(T request)
            where T : Request<TableManageChangeTable>
        {
            Response<TableManageOpenTableCheck> res = new Response<TableManageOpenTableCheck>();
            return res.ToFailed("推车模式下此功能无效");
        }
    }
}
