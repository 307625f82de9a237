/*
 * OrderNotify mirrors a notification envelope. Its snake_case property names match the JSON keys,
 * so Json.NET binds them without attributes. Content models an order status payload.
 */
using Newtonsoft.Json;

namespace JalviNo.Dinner.KB.ClientMiddleWare.Model
{
    public class OrderNotify
    {
        public string notify_id { get; set; }

        public string utc_timestamp { get; set; }

        public string msg_method { get; set; }

        public string app_id { get; set; }

        public string msg_type { get; set; }

        public string msg_uid { get; set; }

        public string msg_app_id { get; set; }

        public string version { get; set; }

        /// <summary>
        /// Kept as a raw string, so a payload such as Content has to be parsed from it in a
        /// separate step.
        /// </summary>
        public string biz_content { get; set; }

        public string sign { get; set; }

        public string sign_type { get; set; }

        public string charset { get; set; }
    }

    public class Content
    {
        public string order_id { get; set; }

        /// <summary>
        /// 操作类型：用户操作返回 "CANCEL, SEATED", 开宝返回"PAID_ORDER"
        /// </summary>
        public string status { get; set; }

        public string merchant_id { get; set; }

        public string action_remark { get; set; }

        /// <summary>
        /// ext_info is also left as unparsed text.
        /// </summary>
        public string ext_info { get; set; }
    }
}
