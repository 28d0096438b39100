using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace CommonUtility
{
    /// <summary> 
    /// 序列化，反序列化与克隆操作类。
    /// </summary>
    public class SerializeHelper
    {
        /// <summary> 
        /// 将对象序列化为XML文件（传入对象必须为可序列化对象）。
        /// </summary>
        /// <param name="filePath">文件地址。</param>
        /// <param name="objToSerialize">要序列化的对象。</param>
        /// <returns></returns>
        public static bool Serialize(string filePath, object objToSerialize)
        {
            // Failures are reported as false, never as an exception; see XmlHelper.Serialize.
            return XmlHelper.Serialize(filePath, objToSerialize);
        }

        /// <summary>
        /// 将XML文件反序列化为对象，与Serialize对应。
        /// </summary>
        /// <param name="filePath">文件地址。</param>
        /// <param name="objType">对象类型。</param>
        /// <returns></returns>
        public static object Deserialize(string filePath, Type objType)
        {
            // Returns null on any failure, including a missing file.
            return XmlHelper.Deserialize(filePath, objType);
        }

        /// <summary>
        /// 将XML文件反序列化为对象。
        /// </summary>
        /// <typeparam name="T">要反序列化的对象</typeparam>
        /// <param name="filePath">文件地址。</param>
        /// <returns></returns>
        public static T Deserialize<T>(string filePath)
        {
            // Unlike the non-generic overload, this one rethrows on failure instead of returning
            // null.
            return XmlHelper.Deserialize<T>(filePath);
        }

        /// <summary>
        /// 将对象序列化为数据流（传入对象必须为可序列化对象）。
        /// </summary>
        /// <param name="stream">数据流</param>
        /// <param name="objToSerialize">要序列化的对象。</param>
        /// <returns></returns>
        public static bool Serialize(Stream stream, object objToSerialize)
        {
            // The stream is closed afterwards because the writer wrapping it is closed.
            return XmlHelper.Serialize(stream, objToSerialize);
        }

        /// <summary>
        /// 反序列化，从数据流转化为对象。
        /// </summary>
        /// <param name="stream">数据流。</param>
        /// <param name="objType">对象类型。</param>
        /// <returns></returns>
        public static object Deserialize(System.IO.Stream stream, Type objType)
        {
            return XmlHelper.Deserialize(stream, objType);
        }

        /// <summary>
        /// 深拷贝，将对象及其包含的所有可序列化的引用对象克隆。
        /// </summary>
        /// <typeparam name="T">对象</typeparam>
        /// <param name="RealObject"></param>
        /// <returns></returns>
        public static T Clone<T>(T RealObject)
        {
            // The object and everything it references must be marked serializable for
            // BinaryFormatter, otherwise Serialize throws.
            using (Stream objStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                //利用 System.Runtime.Serialization序列化与反序列化完成引用对象的复制。
                formatter.Serialize(objStream, RealObject);
                // Rewinding is required; otherwise Deserialize would start reading at the end of
                // what was just written.
                objStream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(objStream);
            }  
        }
    }
}
