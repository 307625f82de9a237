/*
 * Defines the reply envelope every service method returns, plus a helper that turns a value into
 * text for sending.
 */
using Newtonsoft.Json;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class APIResult
    {
        public bool State { get; set; }

        /// <summary>
        /// 结果编码（客户端号、分页标记"notend"等）
        /// </summary>
        public string Code { get; set; }

        public string Msg { get; set; }

        public object Data { get; set; }

        /// <summary>
        /// In ServiceBase only Proc, and so Query, sets DataCount, to the number of result rows.
        /// </summary>
        public int DataCount { get; set; }
    }

    public static class ObjectExtensions
    {
        /// <summary>
        /// 对象转json字符串，字符串原样返回
        /// </summary>
        public static string ToStr(this object obj)
        {
            // A string comes back as it is, without added quotes. Anything else is serialized, so
            // null gives the text "null".
            return obj as string ?? JsonConvert.SerializeObject(obj);
        }
    }
}
