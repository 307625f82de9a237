/*
 * Reads dishes by series and type number, and maintains a custom download dish list, through a
 * DishDAL in a static field that the first constructor call creates. Query results arrive as
 * DataTables and are converted to DishModel lists. Insert and delete calls pass the dish number
 * lists through and return the DAL's success flag.
 */
namespace JALVINO.MobilePOS.BLL
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using JALVINO.MobilePOS.DAL;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Models;

    public class DishBLL
    {
        /// <summary>
        /// Static, so every DishBLL instance uses the same DishDAL object.
        /// </summary>
        private static DishDAL _dal;

        public DishBLL()
        {
            if (_dal == null)
            {
                _dal = new DishDAL();
            }
        }
        /// <summary>
        /// 获取菜品
        /// </summary>
        /// <param name="seriesNo"></param>
        /// <param name="typeNo"></param>
        /// <returns></returns>
        public IList<DishModel> GetDishesByTypeno(string seriesNo,string typeNo)
        {
            DataTable dt = _dal.GetDishesByTypeno(seriesNo,typeNo);

            // Converted with EVMETOR.Core's ToList, so callers receive a typed list rather than
            // the DAL's table.
            return dt.ToList<DishModel>();
        }

        /// <summary>
        /// 获取已下载菜品
        /// </summary>
        /// <param name="seriesNo"></param>
        /// <param name="typeNo"></param>
        /// <returns></returns>
        public IList<DishModel> GetCurrentDownloadDishes(string seriesNo, string typeNo)
        {
            DataTable dt = _dal.GetCurrentDownloadDishes(seriesNo, typeNo);
            return dt.ToList<DishModel>();
        }

        /// <summary>
        /// 添加自定义下载菜品
        /// </summary>
        /// <param name="dishNo"></param>
        /// <param name="seriesNo"></param>
        /// <param name="typeNo"></param>
        /// <returns></returns>
        public bool InsertCustomDownloadDishes(IList<string> dishNo, string seriesNo, string typeNo)
        {
            // The whole list of dish numbers goes over in one call together with the series and
            // type numbers; the bool result is the DAL's.
            return _dal.InsertCustomDownloadDishes(dishNo, seriesNo, typeNo);
        }

        /// <summary>
        /// 删除自定义下载菜品
        /// </summary>
        /// <param name="dishNo"></param>
        /// <returns></returns>
        public bool DeleteCustomDownloadDishes(IList<string> dishNo)
        {
            // Deletion is keyed by dish numbers alone, with no series or type arguments, unlike
            // insertion.
            return _dal.DeleteCustomDownloadDishes(dishNo);
        }
    }
}
