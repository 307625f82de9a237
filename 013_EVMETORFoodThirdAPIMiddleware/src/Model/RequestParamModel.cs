/*
 * Branch and paging parameters for base-data list queries; defaults are page 1 and 20 rows.
 */
namespace EVMETOR.Food.ThirdAPI.Middleware.Model
{
    public class RequestParamModel
    {
        public RequestParamModel()
        {
            this.page_index = 1;
            this.page_size = 20;
        }

        public string branch_no { get; set; }

        public int page_index { get; set; }

        public int page_size { get; set; }
    }
}
