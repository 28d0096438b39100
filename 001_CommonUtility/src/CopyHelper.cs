/*
 * Makes deep copies by a JSON round trip, and builds a new object of another type from same-named
 * properties. CopyEx calls Copy for every reference-typed property value, so the target shares no
 * mutable objects with the source.
 */
using Newtonsoft.Json;
using System.Data;
using System.Reflection;

namespace CommonUtility
{
    /// <summary>
    /// 深拷贝（JSON 往返，不要求 [Serializable]）
    /// </summary>
    public static class CopyHelper
    {
        /// <summary>
        /// Replace makes the deserializer create fresh collections and objects instead of adding
        /// into ones a constructor already made. Without it, a list that the constructor pre-fills
        /// would end up doubled.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        /// <summary>
        /// 深拷贝；DataTable 用 DataTable.Copy 以保留列类型。只读属性不复制
        /// </summary>
        public static T Copy<T>(this T source)
        {
            if (source == null)
                return default(T);
            DataTable dt = source as DataTable;
            if (dt != null)
                return (T)(object)dt.Copy();
            // Deserializing to source.GetType() rather than T keeps the runtime type, so a derived
            // object held as its base type is copied as the derived type.
            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source, settings), source.GetType(), settings);
        }

        /// <summary>
        /// 新建 TOut，按属性名复制 TIn 的可读属性到 TOut 同名可写属性（引用类型值深拷贝）
        /// </summary>
        public static TOut CopyEx<TOut, TIn>(TIn source) where TOut : new()
        {
            TOut target = new TOut();
            if (source == null)
                return target;
            foreach (PropertyInfo pIn in typeof(TIn).GetProperties())
            {
                PropertyInfo pOut = typeof(TOut).GetProperty(pIn.Name);
                // IsAssignableFrom lets an int property go to an object property but skips int to
                // long, since only direct assignment is tried.
                if (pIn.CanRead && pOut != null && pOut.CanWrite && pOut.PropertyType.IsAssignableFrom(pIn.PropertyType))
                {
                    object value = pIn.GetValue(source);
                    pOut.SetValue(target, value is string || value is System.ValueType ? value : Copy(value));
                }
            }
            return target;
        }
    }
}
