/*
 * Thin wrappers over Newtonsoft.Json with default settings. DeserializeObject turns null or empty
 * input into default(T) instead of a parser error, while malformed JSON still throws.
 */
using Newtonsoft.Json;

namespace CommonUtility
{
    /// <summary>
    /// JSON 序列化（Newtonsoft.Json）
    /// </summary>
    public static class JsonHelper
    {
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 空文本返回 default(T)
        /// </summary>
        public static T DeserializeObject<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
