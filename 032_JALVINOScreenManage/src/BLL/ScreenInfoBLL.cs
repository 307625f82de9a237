/*
 * Reads and maintains screen records in t_screen_info. GetScreens and GetModel both call
 * sp_screen_info: the first passes a search key, the second a screen number, and its second result
 * set holds that screen's advertising images. Insert assigns the screen number in SQL and writes
 * it back to the model. Delete removes a screen's advertising rows together with the screen.
 */
using Dapper;
using JALVINO.Screen.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.Screen.BLL
{
    public class ScreenInfoBLL
    {
        /// <summary>
        /// 屏幕列表 sp_screen_info
        /// </summary>
        public List<ScreenInfoModel> GetScreens(string searchkey)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                return conn.Query<ScreenInfoModel>("sp_screen_info", new { searchkey }, commandType: CommandType.StoredProcedure).ToList();
            }
        }

        /// <summary>
        /// 单个屏幕及其广告图片（sp_screen_info 第二个结果集）
        /// </summary>
        public ScreenInfoModel GetModel(string screenno)
        {
            // Without a screen number sp_screen_info gives the list and no second result set.
            if (string.IsNullOrEmpty(screenno)) return null;
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            using (var reader = conn.QueryMultiple("sp_screen_info", new { screenno }, commandType: CommandType.StoredProcedure))
            {
                // A missing screen yields null, and the second result set is left unread.
                ScreenInfoModel model = reader.Read<ScreenInfoModel>().FirstOrDefault();
                if (model != null)
                {
                    model.Advertisings = reader.Read<ScreenAdvertisingModel>().ToList();
                }
                return model;
            }
        }

        /// <summary>
        /// 新增：屏幕编号为门店编号加5位流水
        /// </summary>
        public void Insert(ScreenInfoModel model)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // The new number is the branch number followed by the branch's highest five-digit
                // suffix plus one, zero-padded. Branch 0101 with highest suffix 12 gives
                // 010100013. A branch with no screens still gets one row from the aggregate, with
                // max null, so its suffix is 00001. Existing suffixes must parse as int.
                model.ScreenNo = conn.ExecuteScalar<string>(@"declare @no nvarchar(9);
select @no = @BranchNo + right('0000' + cast(isnull(max(cast(right(ScreenNo, 5) as int)), 0) + 1 as nvarchar(5)), 5) from t_screen_info where BranchNo = @BranchNo;
insert into t_screen_info(ScreenNo, ScreenName, BranchNo, Type, TemplateType, State, Url) values(@no, @ScreenName, @BranchNo, @Type, @TemplateType, @State, @Url);
select @no;", new { model.BranchNo, model.ScreenName, model.Type, model.TemplateType, model.State, model.Url });
            }
        }

        public void Modify(ScreenInfoModel model)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // BranchNo can change here, but ScreenNo keeps the branch prefix it was given at
                // insert.
                conn.Execute("update t_screen_info set ScreenName = @ScreenName, BranchNo = @BranchNo, Type = @Type, TemplateType = @TemplateType, State = @State, Url = @Url where ScreenNo = @ScreenNo",
                    new { model.ScreenNo, model.ScreenName, model.BranchNo, model.Type, model.TemplateType, model.State, model.Url });
            }
        }

        /// <summary>
        /// 删除屏幕及其广告图片记录
        /// </summary>
        public void Delete(ScreenInfoModel model)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // Both deletes run in one batch, advertising rows first, keyed on the same
                // ScreenNo.
                conn.Execute("delete from t_screen_advertising_info where ScreenNo = @ScreenNo; delete from t_screen_info where ScreenNo = @ScreenNo", new { model.ScreenNo });
            }
        }
    }
}
