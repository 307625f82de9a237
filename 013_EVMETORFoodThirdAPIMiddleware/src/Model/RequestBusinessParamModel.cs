/*
 * Filter and paging parameters for business queries; a new instance starts at page 1 with 20 rows
 * per page.
 */
using System;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model
{
    public class RequestBusinessParamModel
    {
        public RequestBusinessParamModel()
        {
            this.page_index = 1;
            this.page_size = 20;
        }

        public int int_flowid { get; set; }

        /// <summary>
        /// Nullable, so callers can leave either end of the time range unset.
        /// </summary>
        public DateTime? begin_time { get; set; }

        public DateTime? end_time { get; set; }

        public string branch_no { get; set; }

        public string pay_no { get; set; }

        public int page_index { get; set; }

        public int page_size { get; set; }
    }
}
