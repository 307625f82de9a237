/*
 * Envelopes for incoming requests: Request<T> wraps a payload with device identity, version,
 * timestamp and paging; DefaultRequest carries one text body; RequestBase<T> wraps a scan-to-order
 * payload with the sxid, phoneno, evmetor_tno, evmetor_uuid and reserveId fields.
 */
namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.Model
{
    /// <summary>
    /// 设备请求
    /// </summary>
    public class Request<T>
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// A sender that leaves out paging gets page 1 with 25 items per page.
        /// </summary>
        public int PageIndex { get; set; } = 1;
        public int PageSize { get; set; } = 25;
        public string TimeStamp { get; set; }
        public T Data { get; set; }
    }

    public class DefaultRequest
    {
        public string Content { get; set; }
    }

    /// <summary>
    /// 扫码点餐请求
    /// </summary>
    public class RequestBase<T>
    {
        public T Data { get; set; }
        public string sxid { get; set; }
        public string phoneno { get; set; }
        public string evmetor_tno { get; set; }
        public string evmetor_uuid { get; set; }
        public string reserveId { get; set; }
    }
}
