/*
 * Reads and writes keys in the appSettings section of the running executable's own config file.
 * Each call reopens the file, so a read that follows SaveAppSetting sees the saved value.
 */
using System.Configuration;

namespace CommonUtility
{
    /// <summary>
    /// 读写程序配置文件（exe.config）的 appSettings
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// 键不存在或读取失败时返回 null
        /// </summary>
        public string GetAppSetting(string key)
        {
            try
            {
                // ConfigurationUserLevel.None opens the exe-level file, not a per-user one. Any
                // failure here, such as an unreadable file, falls to the catch and yields null.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                KeyValueConfigurationElement item = config.AppSettings.Settings[key];
                return item == null ? null : item.Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 键不存在则新增，存在则修改，并保存
        /// </summary>
        public void SaveAppSetting(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationElement item = config.AppSettings.Settings[key];
            if (item == null)
                config.AppSettings.Settings.Add(key, value);
            else
                item.Value = value;
            // Modified mode writes only changed sections. RefreshSection then makes later
            // ConfigurationManager.AppSettings reads load the new value instead of a cached one.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
