/*
 * Manages dish series for devices. It reads and saves the series a device downloads or displays,
 * edits a custom series list, and copies the original list into it. It also builds parent-child
 * trees from flat DAL rows. A DishSeriesDAL in a static field, created by the first constructor
 * call, does the storage work; this class converts tables to DishSeriesModel lists and, for the
 * two tree readers, groups rows under their parents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.Models;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.BLL
{
    /// <summary>
    /// 菜品系列操作
    /// </summary>
    public class DishSeriesBLL
    {
        private static DishSeriesDAL _dal;

        public DishSeriesBLL()
        {
            if (_dal == null)
            {
                _dal = new DishSeriesDAL();
            }
        }
        /// <summary>
        /// 获取菜品下载类别
        /// </summary>
        /// <param name="displayMode"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public IList<DishSeriesModel> GetDownloadDishSeries(DishSeriesDisplayMode displayMode, string deviceId)
        {
            DataTable result = _dal.GetDownloadDishSeries(displayMode, deviceId);
            // The display mode and device id only select rows in the DAL; the conversion here is
            // the same for every mode.
            return result.ToList<DishSeriesModel>();
        }

        /// <summary>
        /// 保存设备菜品类别信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool SetDeviceDownloadDishSeries(IList<DishSeriesModel> list, DishSeriesDisplayMode displayMode, string deviceId)
        {
            return _dal.SetDeviceDownloadDishSeries(list, displayMode, deviceId);
        }


        public IList<DishSeriesModel> LoadDeviceDisplayedDishSeries(string deviceId)
        {
            DataTable result = _dal.LoadDeviceDisplayedDishSeries(deviceId);
            return result.ToList<DishSeriesModel>();
        }

        /// <summary>
        /// 获取原始的菜品类别列表
        /// </summary>
        /// <returns></returns>
        public IList<DishSeriesModel> GetOriginalDishSeries()
        {
            DataTable result = _dal.GetOriginalDishSeries();
            IList<DishSeriesModel> list = result.ToList<DishSeriesModel>();

            //获取父类别列表
            List<DishSeriesModel> parents = list.Where(s => string.IsNullOrEmpty(s.ParentNo)).OrderBy(s => s.No).ToList();

            parents.ForEach(s =>
            {
                //获取父类别的子类别
                s.Children = list.Where(t => t.ParentNo != null && t.ParentNo.Equals(s.No)).OrderBy(t => t.No).ToList();
            });

            // Only the top-level list is returned; each child is reachable through its parent's
            // Children.
            return parents;
        }

        /// <summary>
        /// 获取自定义的类别列表
        /// </summary>
        /// <returns></returns>
        public IList<DishSeriesModel> GetDeviceCustomDishSeries()
        {
            DataTable result = _dal.GetDeviceCustomDishSeries();
            IList<DishSeriesModel> list = result.ToList<DishSeriesModel>();

            // Same grouping as GetOriginalDishSeries but without sorting, so parents and children
            // keep the DAL's row order.
            List<DishSeriesModel> parents = list.Where(s => string.IsNullOrEmpty(s.ParentNo)).ToList();

            parents.ForEach(s =>
            {
                s.Children = list.Where(t => t.ParentNo.Equals(s.No)).ToList();
            });

            return parents;
        }
        /// <summary>
        /// 保存自定义信息
        /// </summary>
        /// <param name="dishSeries"></param>
        /// <param name="insertOrUpdate"></param>
        /// <returns></returns>
        public string SaveCustomDishSeries(DishSeriesModel dishSeries, bool insertOrUpdate)
        {
            // The insertOrUpdate flag goes to the DAL unchanged, and the DAL's string reply is
            // returned as is.
            return _dal.SaveCustomDishSeries(dishSeries, insertOrUpdate);
        }

        /// <summary>
        /// 删除自定义菜品类别信息
        /// </summary>
        /// <param name="dishSeries"></param>
        /// <returns></returns>
        public string DeleteCustomDishSeries(DishSeriesModel dishSeries)
        {
            return _dal.DeleteCustomDishSeries(dishSeries);
        }

        /// <summary>
        /// 将原始菜品类别信息复制到自定义菜品类别
        /// </summary>
        /// <returns></returns>
        public bool CopyOriginalDishSeriesToCustom()
        {
            return _dal.CopyOriginalDishSeriesToCustom();
        }
    }
}
