/*
 * Appends timestamped lines to one UTF-8 file per day in the Log folder beside the executable, and
 * deletes files older than KeepDays. One lock covers writing, directory creation and cleanup, so
 * concurrent threads never interleave lines or delete a file mid-append. Write recreates the
 * folder itself, which is why logging works before Init.
 */
using System;
using System.IO;
using System.Text;

namespace CommonUtility
{
    /// <summary>
    /// 日志：每天一个文件，存放在程序目录下的 Log 文件夹中。线程安全，Init 之前也可写入
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();
        private static string _logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// 日志保存天数，更早的日志由 ClearLogByLongTime 清除
        /// </summary>
        private const int KeepDays = 30;

        /// <summary>
        /// 初始化：建立日志目录
        /// </summary>
        public static void Init()
        {
            lock (_lock)
            {
                Directory.CreateDirectory(_logDir);
            }
        }

        /// <summary>
        /// 清除超过保存天数的日志文件
        /// </summary>
        public static void ClearLogByLongTime()
        {
            lock (_lock)
            {
                if (!Directory.Exists(_logDir))
                    return;
                foreach (string file in Directory.GetFiles(_logDir, "*.log"))
                {
                    // The cut-off is measured from the current moment, not from midnight. With 30
                    // days, a file last written 30 days and one hour ago is removed.
                    if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-KeepDays))
                        File.Delete(file);
                }
            }
        }

        /// <summary>
        /// 写系统错误日志
        /// </summary>
        public static void WriteSysErr(string msg)
        {
            Write("SysErr", msg);
        }

        /// <summary>
        /// 结束日志
        /// </summary>
        public static void Destroy()
        {
            Write("Sys", "Logger destroy");
        }

        private static void Write(string type, string msg)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(_logDir);
                    // The file name comes from the date at write time, so a line logged just after
                    // midnight goes into the new day's file.
                    string file = Path.Combine(_logDir, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
                    // Each line holds a millisecond timestamp, the type in square brackets, and
                    // the message, ended by a newline.
                    File.AppendAllText(file, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, type, msg, Environment.NewLine), Encoding.UTF8);
                }
            }
            catch
            {
                // 日志写入失败不影响调用者
            }
        }
    }
}
