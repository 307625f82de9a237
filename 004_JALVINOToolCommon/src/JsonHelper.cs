/*
 * Static wrappers over Newtonsoft.Json's JsonConvert that turn any object into a JSON string and
 * parse JSON back into a requested type.
 */
using Newtonsoft.Json;

namespace JALVINO.Tool.Common
{
    public class JsonHelper
    {
        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// T 为 object 时返回 JObject；空字串返回 null
        /// </summary>
        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
