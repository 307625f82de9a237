/*
 * Reads and maintains dish categories for mobile devices through one SqlHelper per instance. There
 * are two category sources: the original tables cybr_bt_dish_series and cybr_bt_dish_type, and the
 * device-side custom copies t_ipad_dish_series and t_ipad_dish_type. Per-device selections in
 * t_ipad_down_detail are written by SetDeviceDownloadDishSeries with the display mode's integer
 * value as intType. GetDownloadDishSeries and LoadDeviceDisplayedDishSeries read those selections
 * back, using intType 0 for Original and 1 for Custom. CopyOriginalDishSeriesToCustom rebuilds the
 * custom tables from the originals, and SaveCustomDishSeries and DeleteCustomDishSeries then edit
 * them one row at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Resources;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Models;
using JALVINO.Tool.DB;

namespace JALVINO.MobilePOS.DAL
{
    public class DishSeriesDAL
    {
        /// <summary>
        /// Every query in this class runs through this helper, which the constructor builds from
        /// the connection string in MobilePosConfig.Current.
        /// </summary>
        SqlHelper _helper;
        public DishSeriesDAL()
        {
            // The field has no initializer, so on a new instance this check always passes and each
            // DishSeriesDAL gets its own helper.
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, ab'c becomes ab''c. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取下载菜品类别列表信息
        /// </summary>
        public DataTable GetDownloadDishSeries(DishSeriesDisplayMode displayMode, string deviceId)
        {
            // A null, empty or whitespace deviceId is rejected before any query runs.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("参数:deviceId不正确");
            }
            // Cookbook mode is refused outright; only Custom and Original have a query below.
            if (displayMode == DishSeriesDisplayMode.Cookbook)
            {
                throw new ArgumentException(string.Format(@"当前对接的产品:[{0}]菜品类别展示不支持菜谱模式!", "美食家星食客3"));
            }
            // Any mode other than Custom or Original leaves sql empty, and that empty text is what
            // FillTable receives.
            string sql = string.Empty;
            if (displayMode == DishSeriesDisplayMode.Custom)
            {
                // The left join keeps every custom category. Choosed is 1 only when this device
                // has a Custom (intType 1) row with a non-blank ipadUId, so a client can list all
                // categories with its current picks ticked.
                sql = @"select a.ch_seriesno as No,a.vch_seriesname as Name, (case when b.ipadUId is null or ltrim(b.ipadUId) = '' then 0 else 1 end) as Choosed 
                    from t_ipad_dish_series a left join t_ipad_down_detail b on b.ch_seriesno = a.ch_seriesno and b.ipadUId = @deviceId and b.intType = 1 ";
            }
            if (displayMode == DishSeriesDisplayMode.Original)
            {
                // This is the same shape over the original categories, but codes are compared
                // after trimming both sides, so '01 ' and ' 01' match. Original-mode picks are
                // stored with intType 0.
                sql = @"select cybr_bt_dish_series.ch_seriesno as No,cybr_bt_dish_series.vch_seriesname as Name
                    , case when t_ipad_down_detail.ipadUId is null or ltrim(t_ipad_down_detail.ipadUId) = '' then 0 else 1 end as Choosed 
                    from cybr_bt_dish_series left join t_ipad_down_detail on LTrim(RTrim(t_ipad_down_detail.ch_seriesno)) = LTrim(RTrim(cybr_bt_dish_series.ch_seriesno))
                    and t_ipad_down_detail.ipadUId = @deviceId and t_ipad_down_detail.intType = 0";
            }
            // The device id goes in as the @deviceId parameter for whichever query was chosen.
            return _helper.FillTable(sql, new SqlParameter[] { new SqlParameter("@deviceId", deviceId) });
        }

        /// <summary>
        /// 设置移动设备下载的菜品类型
        /// </summary>
        public bool SetDeviceDownloadDishSeries(IList<DishSeriesModel> list, DishSeriesDisplayMode displayMode, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("参数:deviceId不正确");
            }
            if (list == null)
            {
                throw new ArgumentException("参数:list不正确");
            }
            //由于采用批量插入，这时先删除上一次对设备设置的菜品类别记录
            list = list.Where(x => x.Choosed == true).ToList();
            // The delete is added first and the inserts after it, so the new rows are not removed
            // by the delete when the batch runs in list order.
            List<Tool.DB.DataModel> sqlCmds = new List<Tool.DB.DataModel>();
            //先删除设备菜品类别设置表中上次设置的记录
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = string.Format("delete from t_ipad_down_detail where iPadUid = '{0}' and intType = {1}", EscapeSqlValue(deviceId), Convert.ToInt32(displayMode).ToString())
            });
            // One insert is added per chosen item, using item.No exactly as given, without
            // trimming.
            foreach (var item in list)
            {
                sqlCmds.Add(new Tool.DB.DataModel()
                {
                    SqlString = string.Format("insert into t_ipad_down_detail(iPadUid, ch_seriesno, intType) values('{0}', '{1}', {2})", EscapeSqlValue(deviceId), EscapeSqlValue(item.No), Convert.ToInt32(displayMode).ToString())
                });
            }
            // Any exception from the batch is turned into false, and no detail reaches the caller.
            try
            {
                _helper.ExcuteByTransaction(sqlCmds);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 加载移动端展示的菜品类别
        /// </summary>
        public DataTable LoadDeviceDisplayedDishSeries(string deviceId)
        {
            MobileDeviceDAL mobileDeviceDAL = new MobileDeviceDAL();
            mobileDeviceDAL.GetSystemSetting("ipad_chafing_dish", "0");
            // Only the UsePadDishSeries setting decides the mode; it defaults to "N" when the
            // setting is absent.
            string chafingDishFlag2 = mobileDeviceDAL.GetSystemSetting("UsePadDishSeries", "N");
            DishSeriesDisplayMode displayMode = DishSeriesDisplayMode.Original;
            // The comparison is case-sensitive: only "Y" selects Custom, while "y", "N" or
            // anything else keeps Original.
            if (chafingDishFlag2.Equals("Y"))
            {
                displayMode = DishSeriesDisplayMode.Custom;
            }
            else
            {
                displayMode = DishSeriesDisplayMode.Original;
            }
            if (displayMode == DishSeriesDisplayMode.Cookbook)
            {
                throw new InvalidOperationException(string.Format(@"设置无效!当前对接的产品:[{0}]菜品类别展示不支持菜谱模式!", "星食客美食家3"));
            }
            string sql = string.Empty;
            if (displayMode == DishSeriesDisplayMode.Custom)
            {
                // The inner join returns only the categories this device has selected in Custom
                // mode, with their codes trimmed in the output.
                sql = @"select LTrim(RTrim(a.ch_seriesno)) as No,a.vch_seriesname as Name from t_ipad_dish_series a join t_ipad_down_detail b on LTrim(RTrim(b.ch_seriesno)) = LTrim(RTrim(a.ch_seriesno)) and b.ipadUId = @deviceId and b.intType = 1 ";
            }
            if (displayMode == DishSeriesDisplayMode.Original)
            {
                // The Original-mode result is ordered by category code; the Custom query sets no
                // order.
                sql = @"select LTrim(RTrim(a.ch_seriesno)) as No,a.vch_seriesname as Name from  t_ipad_down_detail b join cybr_bt_dish_series a on LTrim(RTrim(a.ch_seriesno)) = LTrim(RTrim(b.ch_seriesno)) 
                    where b.iPadUid = @deviceId and b.intType = 0 order by a.ch_seriesno ";
            }
            // A null deviceId is sent as an empty string instead of being rejected, so it matches
            // only selection rows whose ipadUId is empty.
            return _helper.FillTable(sql, new SqlParameter[] { new SqlParameter("@deviceId", deviceId ?? string.Empty) });
        }

        /// <summary>
        /// 获取原始菜品大小类信息
        /// </summary>
        public DataTable GetOriginalDishSeries()
        {
            // Two levels come back as one flat table. Series rows have ParentNo '' and type rows
            // carry their series code, so a caller can rebuild the tree. UNION drops rows that are
            // exact duplicates.
            var dt = _helper.FillTable(@"SELECT LTrim(RTrim(ch_seriesno)) as No,vch_seriesname as Name, '' as ParentNo FROM cybr_bt_dish_series union select LTrim(RTrim(ch_typeno)) as No,vch_typename as Name,LTrim(RTrim(ch_seriesno)) as ParentNo from cybr_bt_dish_type");
            return dt;
        }

        /// <summary>
        /// 获取移动设备自定义菜品大小类信息
        /// </summary>
        public DataTable GetDeviceCustomDishSeries()
        {
            // This has the same two-level layout as GetOriginalDishSeries, read from the custom
            // copies instead.
            var dt = _helper.FillTable("select LTrim(RTrim(ch_seriesno)) as No,vch_seriesname as Name, '' as ParentNo from t_ipad_dish_series union select LTrim(RTrim(ch_typeno)) as No, vch_typename as Name, LTrim(RTrim(ch_seriesno)) as ParentNo from t_ipad_dish_type");
            return dt;
        }

        /// <summary>
        /// 保存设备上自定义的菜品类别信息
        /// </summary>
        public string SaveCustomDishSeries(DishSeriesModel dishSeries, bool insertOrUpdate)
        {
            // The method returns an empty string on success and a user message otherwise. An empty
            // ParentNo means a top-level series; otherwise the row is a type under that series.
            // insertOrUpdate true inserts and false renames.
            string sql = string.Empty;
            string msg = string.Empty;
            int num = 0;
            #region 新增数据
            if (insertOrUpdate)
            {
                #region 新增大类
                if (string.IsNullOrEmpty(dishSeries.ParentNo))
                {
                    // The duplicate check compares trimmed codes, so a stored 'A1 ' blocks a new '
                    // A1'.
                    sql = "select isnull(count(1), 0) from t_ipad_dish_series where LTrim(RTrim(ch_seriesno)) = @no";
                    // dishSeries.No must not be null, because the Trim() call here would throw
                    // before any query runs.
                    num = Convert.ToInt32(_helper.ExcuteForSingle(sql, new SqlParameter[] { new SqlParameter("@no", dishSeries.No.Trim()) })); 
                    if (num > 0)
                    {
                        return string.Format("类别编码:[{0}]已存在，不能重复!", dishSeries.No);
                    }
                    else
                    {
                        // A failed insert is caught and reported through msg instead of being
                        // thrown.
                        try
                        {
                            _helper.Excute("insert into t_ipad_dish_series(ch_seriesno,vch_seriesname) values (@no, @name)", 
                                new SqlParameter[] { new SqlParameter("@no", dishSeries.No.Trim()), new SqlParameter("@name", dishSeries.Name ?? string.Empty) });
                            msg = string.Empty;
                        }
                        catch (Exception ex)
                        {
                            msg = "类别添加失败!";
                        }
                    }
                }
                #endregion 
                #region 新增小类
                else
                {
                    // Type codes only need to be unique within their parent series, so the same
                    // type code may exist under two different series.
                    num = Convert.ToInt32(_helper.ExcuteForSingle("select count(1) from t_ipad_dish_type where LTrim(RTrim(ch_seriesno)) = @parentNo and LTrim(RTrim(ch_typeno)) = @no", new SqlParameter[] { new SqlParameter("@parentNo", dishSeries.ParentNo.Trim()), new SqlParameter("@no", dishSeries.No.Trim()) }));
                    if (num > 0)
                    {
                        return string.Format("类别编码:[{0}]已存在，不能重复!", dishSeries.No);
                    }
                    else
                    {
                        try
                        {
                            _helper.Excute("insert into t_ipad_dish_type(ch_seriesno,ch_typeno,vch_typename) values (@parentNo,@no,@name)", 
                                new SqlParameter[] { new SqlParameter("@parentNo", dishSeries.ParentNo.Trim()), new SqlParameter("@no", dishSeries.No.Trim()), new SqlParameter("@name", dishSeries.Name ?? string.Empty) });
                            msg = string.Empty;
                        }
                        catch (Exception ex)
                        {
                            msg = "类别添加失败!";
                        }
                    }
                }
                #endregion
            }
            #endregion 
            #region 修改数据
            else
            {
                #region 修改大类 
                if (string.IsNullOrEmpty(dishSeries.ParentNo))
                {
                    try
                    {
                        // Only the name is updated; the code is used to find the row and cannot be
                        // changed through this method.
                        _helper.Excute("Update t_ipad_dish_series set vch_seriesname = @name where LTrim(RTrim(ch_seriesno)) = @no", new SqlParameter[] { new SqlParameter("@name", dishSeries.Name ?? string.Empty), new SqlParameter("@no", dishSeries.No.Trim()) });
                        msg = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        msg = "类别修改失败!";
                    }
                }
                #endregion
                #region 修改小类
                else
                {
                    try
                    {
                        // The row is matched on both the trimmed parent series code and the
                        // trimmed type code.
                        _helper.Excute("Update t_ipad_dish_type set vch_typename = @name where LTrim(RTrim(ch_seriesno)) = @parentNo and LTrim(RTrim(ch_typeno)) = @no", new SqlParameter[] { new SqlParameter("@name", dishSeries.Name ?? string.Empty), new SqlParameter("@parentNo", dishSeries.ParentNo.Trim()), new SqlParameter("@no", dishSeries.No.Trim()) });
                        msg = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        msg = "类别修改失败!";
                    }
                }
                #endregion  
            }
            #endregion
            return msg;
        }

        /// <summary>
        /// 删除设备上自定义菜品类型
        /// </summary>
        public string DeleteCustomDishSeries(DishSeriesModel dishSeries)
        {
            // Deletion is refused while a row is still referenced: a series that still has types,
            // or a type that still has dishes in t_ipad_bt_dish.
            int num = 0;
            string msg = string.Empty;
            #region 删除大类
            if (string.IsNullOrEmpty(dishSeries.ParentNo))
            {
                // The series counts as in use if any custom type row points at it.
                num = Convert.ToInt32(_helper.ExcuteForSingle("select count(1) from t_ipad_dish_type where LTrim(RTrim(ch_seriesno)) = @no", new SqlParameter[] { new SqlParameter("@no", dishSeries.No.Trim()) }));
                if (num > 0)
                {
                    return string.Format("大类[{0}]已被使用，不允许直接删除!", dishSeries.No);
                }
                else
                {
                    try
                    {
                        _helper.Excute("Delete from t_ipad_dish_series where LTrim(RTrim(ch_seriesno)) = @no", new SqlParameter[] { new SqlParameter("@no", dishSeries.No.Trim()) });
                        msg = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        msg = "大类删除失败!";
                    }
                }
            }
            #endregion  
            #region 删除小类
            else
            {
                // The type counts as in use if any dish row in t_ipad_bt_dish has this series and
                // type.
                num = Convert.ToInt32(_helper.ExcuteForSingle("select count(1) from t_ipad_bt_dish where LTrim(RTrim(ch_seriesno)) = @parentNo and LTrim(RTrim(ch_typeno)) = @no", new SqlParameter[] { new SqlParameter("@parentNo", dishSeries.ParentNo), new SqlParameter("@no", dishSeries.No ?? string.Empty) }));
                if (num > 0)
                {
                    return string.Format("当前大类[{0}]下的小类[{1}]已被使用，不允许直接删除!", dishSeries.ParentNo.Trim(), dishSeries.No.Trim());
                }
                else
                {
                    try
                    {
                        // The type row is removed only after the usage count above came back zero.
                        _helper.Excute("delete from t_ipad_dish_type where LTrim(RTrim(ch_seriesno)) = @parentNo and LTrim(RTrim(ch_typeno)) = @no", new SqlParameter[] { new SqlParameter("@parentNo", dishSeries.ParentNo.Trim()), new SqlParameter("@no", dishSeries.No.Trim()) });
                        msg = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        msg = "小类删除失败!";
                    }
                }
            }
            #endregion
            return msg;
        }

        /// <summary>
        /// 将原始的菜品类型复制到自定义菜单中
        /// </summary> 
        /// <returns></returns>
        public bool CopyOriginalDishSeriesToCustom()
        {
            // The custom tables are rebuilt in order: series, then types, then dish placement.
            // Each table is emptied just before it is refilled, so rows that no longer exist in
            // the originals are gone afterwards.
            List<Tool.DB.DataModel> sqlCmds = new List<Tool.DB.DataModel>();
            //大类
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = "delete from t_ipad_dish_series"
            });
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = @"INSERT into t_ipad_dish_series (ch_seriesno,vch_seriesname) select LTrim(RTrim(ch_seriesno)), vch_seriesname from cybr_bt_dish_series"
            });
            //小类
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = "DELETE from t_ipad_dish_type"
            });
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = @"insert into t_ipad_dish_type (ch_seriesno,ch_typeno,vch_typename) select LTrim(RTrim(ch_seriesno)), LTrim(RTrim(ch_typeno)), vch_typename from cybr_bt_dish_type"
            });
            // t_ipad_bt_dish is cleared here as well, so any dishes placed under custom categories
            // are dropped before the copy.
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = "DELETE from t_ipad_bt_dish"
            });
            //菜品栏位
            sqlCmds.Add(new Tool.DB.DataModel()
            {
                SqlString = @"INSERT into t_ipad_bt_dish (ch_dishno,ch_seriesno,ch_typeno) SELECT LTrim(RTrim(ch_dishno)), LTrim(RTrim(ch_seriesno)), LTrim(RTrim(ch_typeno)) from cybr_bt_dish WHERE (ch_seriesno is not null and ch_typeno is not null) AND (ch_stopflag IS NULL or ch_stopflag = 'N')"
            });
            try
            {
                // All six commands are handed over together, and any exception is turned into
                // false.
                _helper.ExcuteByTransaction(sqlCmds);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

    }
}
