/*
 * Reads and writes objects as XML with XmlSerializer, to a file path or a stream. Writing returns
 * false on any failure. Reading by Type returns null on any failure. The generic file reader
 * passes its exception on to the caller. Readers do not resolve external resources, and every
 * reader and writer is closed before the method returns.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CommonUtility
{
    /// <summary>
    /// XML 处理工具
    /// </summary>
    internal  class XmlHelper
    {
        /// <summary>
        /// 序列化 
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <param name="objToSerialize">需序列化的对象</param>
        /// <returns></returns>
        internal static bool Serialize(string filePath, object objToSerialize)
        {
            StreamWriter sw = null;
            try
            {
                // Path.GetDirectoryName returns empty for a bare file name, which is saved in the
                // current folder with no directory to create.
                if (!string.IsNullOrEmpty(Path.GetDirectoryName(filePath)) && !Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }
                // Creates the file or overwrites an existing one.
                sw = new StreamWriter(filePath);
                // Uses the runtime type, so the reader must be given that same type; a null object
                // throws here and returns false after the file was already opened.
                XmlSerializer xz = new XmlSerializer(objToSerialize.GetType());
                xz.Serialize(sw, objToSerialize);
            }
            catch
            {
                return false;
            }
            finally
            {
                // Closed on failure too, so a partly written file can remain.
                if (sw != null)
                    sw.Close();
            }
            return true;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="objType">对象类型</param>
        /// <returns></returns>
        internal static object Deserialize(string filePath, Type objType)
        {
            object objResult = null;
            XmlTextReader xmlReader = null;
            try
            {
                xmlReader = new XmlTextReader(filePath);
                // No external DTDs or entities are loaded while reading.
                xmlReader.XmlResolver = null;
                XmlSerializer xmSer = new XmlSerializer(objType);
                objResult = xmSer.Deserialize(xmlReader);
            }
            catch
            {
                // Any failure, such as a missing file or XML that does not fit the type, comes
                // back as null.
                return null;
            }
            finally
            {
                // Runs after the null return as well.
                xmlReader.Close();
            }
            return objResult;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="objToSerialize">需要序列化的对象</param>
        /// <returns></returns>
        internal static bool Serialize(System.IO.Stream stream, object objToSerialize)
        {
            StreamWriter sw = null;
            try
            {
                // Closing this writer in finally also closes the caller's stream, so it cannot be
                // reused afterwards.
                sw = new StreamWriter(stream);
                XmlSerializer xz = new XmlSerializer(objToSerialize.GetType());
                xz.Serialize(sw, objToSerialize);
            }
            catch
            {
                return false;
            }
            finally
            {
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="stream">数据流</param>
        /// <param name="objType">类型</param>
        /// <returns></returns>
        internal static object Deserialize(System.IO.Stream stream, Type objType)
        {
            object objResult = null;
            XmlTextReader xmlReader = null;
            try
            {
                xmlReader = new XmlTextReader(stream);
                xmlReader.XmlResolver = null;
                XmlSerializer xmSer = new XmlSerializer(objType);
                objResult = xmSer.Deserialize(xmlReader);
            }
            catch
            {
                return null;
            }
            finally
            {
                // Closing a reader built on a stream also closes that stream.
                xmlReader.Close();
            }
            return objResult;
        }

        /// <summary>
        /// 反序列化，带泛型的。反序列化的是xml文件
        /// </summary>
        /// <typeparam name="T">对象泛型</typeparam>
        /// <param name="filePath">xml全路径   </param>
        /// <returns></returns>
        internal static T Deserialize<T>(string filePath)
        {
            T obj = default(T);
            XmlTextReader xmlReader = null;
            try
            {
                xmlReader = new XmlTextReader(filePath);
                xmlReader.XmlResolver = null;
                XmlSerializer xmSer = new XmlSerializer(typeof(T));
                // The cast fails only if the XML root maps to another type; errors reach the
                // caller instead of becoming a default value.
                obj = (T)xmSer.Deserialize(xmlReader);
            }
            catch (Exception e)
            {
                xmlReader.Close();
                // The finally closes the reader again after this; the exception still reaches the
                // caller.
                throw e;
            }
            finally
            {
                xmlReader.Close();
            }
            return obj;
        }
     }
}
