/*
 * Maintains a custom list of downloadable dishes in t_ipad_bt_dish and loads the full dish
 * catalogue. One query lists the dishes of a series and type that can still be added, and another
 * lists those already added. The insert and delete methods run one literal SQL statement per dish,
 * with quotes doubled by EscapeSql. GetAllDishes reads dishes, units, the series/type list from
 * GetDishSeries and branch-specific specs, then attaches these to each dish in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using EVMETOR.Core;
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.Common;

using JALVINO.MobilePOS.Model.ServiceModel;

namespace JALVINO.MobilePOS.DAL
{
    public class DishDAL
    {
        /// <summary>
        /// 数据库操作助手
        /// </summary>
        private SqlHelper _helper;
        public DishDAL()
        {
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }
        /// <summary>
        /// 获取指定类型的所有菜品
        /// </summary>
        /// <param name="seriesNo">大类编号</param>
        /// <param name="typeNo">小类编号</param>
        /// <returns></returns>
        public DataTable GetDishesByTypeno(string seriesNo, string typeNo)
        {
            // Null, empty or whitespace-only codes are rejected with ArgumentException before any
            // query runs.
            if (string.IsNullOrWhiteSpace(seriesNo))
            {
                throw new ArgumentException("参数:seriesNo不正确");
            }
            if (string.IsNullOrWhiteSpace(typeNo))
            {
                throw new ArgumentException("参数:typeNo不正确");
            }
            
            // Returns dishes of the series whose trimmed type code starts with typeNo, so "01"
            // also matches "0102". Each dish must not be stopped, must carry download flag 'Y' and
            // must not already be in t_ipad_bt_dish. A NULL spec comes back as ''.
            string sql = @"select a.ch_dishno as No,a.vch_dishname as Name,isnull(a.vch_spec,'') as Spec,a.ch_unitno as UnitNo from cybr_bt_dish a
                where LTrim(RTrim(a.ch_seriesno)) = @SeriesNo and LTrim(RTrim(a.ch_typeno)) like @TypeNo + '%'
                and a.ch_stopflag != 'Y' and a.ch_downflag = 'Y' 
                and not exists(select 1 from t_ipad_bt_dish b where LTrim(RTrim(b.ch_dishno)) = LTrim(RTrim(a.ch_dishno)))
                ORDER BY a.ch_dishno ASC, vch_spec asc";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@SeriesNo", seriesNo), new SqlParameter("@TypeNo", typeNo) };
            return _helper.FillTable(sql, parameters);
        }


        /// <summary>
        /// 获取已经自定义了下载的菜品
        /// </summary>
        /// <param name="seriesNo">大类编号</param>
        /// <param name="typeNo">小类编号</param>
        /// <returns></returns>
        public DataTable GetCurrentDownloadDishes(string seriesNo, string typeNo)
        {
            if (string.IsNullOrWhiteSpace(seriesNo))
            {
                throw new ArgumentException("参数:seriesNo不正确");
            }
            if (string.IsNullOrWhiteSpace(typeNo))
            {
                throw new ArgumentException("参数:typeNo不正确");
            }
            // Unlike the query above, series and type are matched exactly against the codes stored
            // in t_ipad_bt_dish, and no stop or download flag is checked.
            string sql = @"select a.ch_dishno as No,a.vch_dishname as Name, isnull(a.vch_spec,'') as Spec,a.ch_unitno as UnitNo
                from cybr_bt_dish a join t_ipad_bt_dish b on LTrim(RTrim(b.ch_dishno)) = LTrim(RTrim(a.ch_dishno))
                where LTrim(RTrim(b.ch_seriesno)) = @SeriesNo and LTrim(RTrim(b.ch_typeno)) = @TypeNo";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@SeriesNo", seriesNo), new SqlParameter("@TypeNo", typeNo) };
            return _helper.FillTable(sql, parameters);
        }


       /// <summary>
        /// 插入手机端自定义的下载菜品
        /// </summary>
        /// <param name="dishNo">菜品编号</param>
        /// <param name="seriesNo">大类编号</param>
        /// <param name="typeNo">小类编号</param>
        /// <returns></returns>
        public bool InsertCustomDownloadDishes(IList<string> dishNo, string seriesNo, string typeNo)
        {
            if (string.IsNullOrWhiteSpace(seriesNo))
            {
                throw new ArgumentException("参数:seriesNo不正确");
            }
            if (string.IsNullOrWhiteSpace(typeNo))
            {
                throw new ArgumentException("参数:typeNo不正确");
            }
            if (null == dishNo || dishNo.Count <= 0)
            {
                throw new ArgumentException("参数:dishNo不正确");
            }
            List<DataModel> sqlList = new List<DataModel>();
            foreach (var p in dishNo)
            {
                // Dish numbers are written untrimmed while series and type are trimmed. EscapeSql
                // doubles quotes, so A'1 is written as 'A''1', and a null dish number becomes the
                // literal ''.
                sqlList.Add(new DataModel()
                {
                    SqlString = string.Format("insert into t_ipad_bt_dish(ch_dishno,ch_seriesno,ch_typeno) values ('{0}','{1}','{2}')", EscapeSql(p), EscapeSql(seriesNo.Trim()), EscapeSql(typeNo.Trim()))
                });
            }
            try
            {
                // All statements go to ExcuteByTransaction in one call. Any exception it throws is
                // caught and reported only as false, with no detail.
                _helper.ExcuteByTransaction(sqlList);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 删除自定义的下载菜品
        /// </summary>
        /// <param name="dishNo">菜品编号</param>
        /// <returns></returns>
        public bool DeleteCustomDownloadDishes(IList<string> dishNo)
        {
            if (null == dishNo || dishNo.Count <= 0)
            {
                throw new ArgumentException("参数:dishNo不正确");
            }
            List<DataModel> sqlList = new List<DataModel>();
            foreach (var p in dishNo)
            {
                // Both the stored code and the input are trimmed before comparing. A null entry
                // makes Trim throw NullReferenceException while the batch is being built, before
                // the try block, so that case is not reported as false.
                sqlList.Add(new DataModel()
                {
                    SqlString = string.Format("delete from t_ipad_bt_dish where LTrim(RTrim(ch_dishno)) = '{0}'", EscapeSql(p.Trim()))
                });
            }
            try
            {
                _helper.ExcuteByTransaction(sqlList);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 取得所有菜品
        /// </summary>
        /// <param name="allSpecs">是否取得菜品的所有规格(默认情况下，只取出一条菜品的一个规格)</param>
        /// <returns></returns>
        public IList<DishModel> GetAllDishes(bool allSpecs = false, bool filterStop = true)
        {
            IList<DishModel> dishes = null;
            //菜品
            string dishesSql = string.Empty;
            // When allSpecs is true the query reads the v_bt_dish view with a shorter column list.
            // Otherwise it reads cybr_bt_dish with extra columns such as VchExplain, ChDishtype
            // and DtBuild.
            if (allSpecs)
            {
                dishesSql = "SELECT [ch_dishno] AS ChDishno,[vch_subno] AS VchSubno,[vch_dishname] AS VchDishname,[vch_spell] AS VchSpell,[vch_english] AS VchEnglish,[ch_seriesno] AS ChSeriesno,[ch_typeno] AS ChTypeno,[ch_unitno] AS ChUnitno,[vch_spec] AS VchSpec,[num_price1] AS NumPrice1,[num_m_price1] AS NumMPrice1,[ch_stopflag] AS ChStopflag,[ch_suitflag] AS ChSuitflag,[ch_curflag] AS ChCurflag,[ch_discount] AS ChDiscount,[ch_downflag] AS ChDownflag,[ch_hqflag] AS ChHqflag,[num_outprice] AS NumOutprice,[ch_electscale] AS ChElectscale,[ch_downpoint] AS ChDownpoint,[shelf_state] AS ShelfState FROM [v_bt_dish]";
            }
            else
            {
                dishesSql = "SELECT [ch_dishno] AS ChDishno,[vch_subno] AS VchSubno,[vch_dishname] AS VchDishname,[vch_spell] AS VchSpell,[vch_english] AS VchEnglish,[ch_seriesno] AS ChSeriesno,[ch_typeno] AS ChTypeno,[ch_unitno] AS ChUnitno,[vch_spec] AS VchSpec,[num_price1] AS NumPrice1,[num_m_price1] AS NumMPrice1,[ch_stopflag] AS ChStopflag,[ch_suitflag] AS ChSuitflag,[ch_curflag] AS ChCurflag,[ch_discount] AS ChDiscount,[ch_downflag] AS ChDownflag,[vch_explain] AS VchExplain,[ch_hqflag] AS ChHqflag,[ch_dishflag] AS ChDishflag,[ch_dishtype] AS ChDishtype,[num_dish_deduct] AS NumDishDeduct,[int_dish_deduct] AS IntDishDeduct,[dt_build] AS DtBuild,[ch_often] AS ChOften,[num_dish_point] NumDishPoint,[vch_dcb_code] AS VchDcbCode,[ch_itemflag] AS ChItemflag,[ch_materialno] AS ChMaterialno,[ch_halfflag] AS ChHalfflag,[num_outprice] AS NumOutprice,[ch_electscale] AS ChElectscale,[ch_downpoint] AS ChDownpoint,[shelf_state] AS ShelfState FROM [cybr_bt_dish]";
            }
            dishes = _helper.FillTable(dishesSql).ToList<DishModel>();//全部菜品
            if (filterStop)
            {
                // This keeps only dishes whose ChStopflag the IsTrue extension does not report as
                // set.
                dishes = dishes.Where(d => !d.ChStopflag.IsTrue()).ToList();//在售菜品
            }
            dishes = dishes.OrderBy(d => d.ChDishno).ToList();//排序菜品

            // dishList is a new List built from the sorted dishes, and it is the list that gets
            // enriched and returned below.
            var dishList = dishes.ToList();

            //菜品单位
            var units = _helper.FillTable("select ch_unitno AS UnitNo,vch_unitname AS UnitName,ch_numtype AS NumType,num_default AS [Default] from cybr_bt_dish_unit").ToList<DishUnitModel>();
            //菜品系类、小类
            var allSeries = GetDishSeries();

            // Base specs come from cybr_bt_dish rows with a non-empty spec, marked IsDefault 'Y'
            // with material rate 100. Extra specs come from cybr_bt_dish_spec, marked 'N', with
            // the rate defaulting to 100. The WHERE on b.ch_branchno keeps only rows that have a
            // download entry for this branch.
            string dishSpecsSQL = @"select a.ch_dishno as ChDishno,
                                             a.vch_spec as VchSpec,
                                             a.num_price1 as NumPrice1,
                                             a.num_m_price1 as NumMPrice1 ,
                                             100 as IntMaterialRate  ,
                                             a.num_outprice as NumOutprice,
                                             'Y' as IsDefault
                                             from cybr_bt_dish a
                                             left join t_hq_dish_download b on a.ch_dishno=b.ch_dishno and isnull(a.vch_spec,'')=isnull(b.vch_spec,'')
                                             where isnull(a.vch_spec,'') <> '' and  b.ch_branchno=@BranchNo
                                      union all
                                      select  a.ch_dishno as ChDishno,
                                              a.vch_spec as VchSpec,
                                              a.num_price1 as NumPrice1,
                                              a.num_m_price1 as NumMPrice1,
                                              isnull(a.int_material_rate,100) as IntMaterialRate  ,
                                              a.num_outprice as NumOutprice ,
                                              'N' as IsDefault
                                              from cybr_bt_dish_spec as a 
                                              left join t_hq_dish_download b on a.ch_dishno=b.ch_dishno and isnull(a.vch_spec,'')=isnull(b.vch_spec,'')
                                              where b.ch_branchno=@BranchNo  ";
            // The branch is SetupBranchNo, sent as an empty string when it is null.
            SqlParameter[] specParameters = new SqlParameter[] { new SqlParameter("@BranchNo", (object)MobilePosConfig.Current.SetupBranchNo ?? string.Empty) };
            List<DishSpecModel> dishSpecs = _helper.FillTable(dishSpecsSQL, specParameters).ToList<DishSpecModel>().ToList();
            foreach (var dish in dishList)
            {
                dish.VchSpec = dish.VchSpec ?? "";
                // SingleOrDefault throws InvalidOperationException if more than one unit, series
                // or type matches after trimming, so those codes must be unique; when nothing
                // matches, the property is left null. A dish with no unit code is matched against
                // an empty unit code.
                dish.Unit = units.Where(u => u.UnitNo.Trim().Equals(string.IsNullOrEmpty(dish.ChUnitno) ? string.Empty : dish.ChUnitno.Trim())).SingleOrDefault();//菜品单位                   
                // Series rows are told apart from small types by an empty ParentNo, so a series
                // and a type that share a code do not clash. ChSeriesno and ChTypeno must be
                // non-null, or Trim throws.
                dish.SeriesModel = allSeries.Where(x => x.ChSeriesno.Trim().Equals(dish.ChSeriesno.Trim()) && string.IsNullOrEmpty(x.ParentNo)).SingleOrDefault();//菜品系类
                dish.TypeModel = allSeries.Where(x => !string.IsNullOrEmpty(x.ParentNo) && x.ChSeriesno.Trim().Equals(dish.ChTypeno.Trim())).SingleOrDefault();//菜品小类
                // Each dish scans the whole spec list and keeps the rows whose trimmed dish number
                // matches its own. A dish with no spec rows gets an empty list.
                dish.DishSpecs = dishSpecs.Where(s => s.ChDishno.Trim().Equals(dish.ChDishno.Trim())).ToList();
            }
            return dishList;
        }


        /// <summary>
        /// 取得菜品系列和小类
        /// </summary>
        /// <returns></returns>
        public IList<DishSeriesModel> GetDishSeries()
        {
            // Returns one flat list. Series rows come first, with NULL ParentNo and blank label,
            // token and picture fields. Type rows follow, with ChSeriesno holding the type code
            // and ParentNo holding the owning series code.
            string sql = @"SELECT  ch_seriesno AS ChSeriesno,
                        vch_seriesname AS VchSeriesname, NULL AS ParentNo, '' AS LablePrint, '' AS TokenFlag ,'' as VchPicname
                FROM cybr_bt_dish_series
                UNION ALL
                SELECT  ch_typeno AS ChSeriesno,
                        vch_typename AS VchSeriesname,
                        ch_seriesno AS ParentNo,
                        --ch_giftflag ,
                        --num_giftunit ,
                        --num_giftamount ,
                         ch_labelprint_flag  AS LablePrint,
                         ch_tokenflag  AS TokenFlag,
                         isnull(vch_picname,'') as VchPicname
                        --,vch_picname ,ch_order
                         FROM cybr_bt_dish_type";
            IList<DishSeriesModel> modelList = _helper.FillTable(sql).ToList<DishSeriesModel>();
            return modelList;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, O'K becomes O''K. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
