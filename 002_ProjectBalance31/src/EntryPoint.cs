/*
 * Starts the WPF application, picks the interface language from a stored setting or the UI
 * culture, loads settings, then loops between a login dialog and a main dialog until login is
 * cancelled. The static fields are shared application state: view models, the signed-in user and
 * permissions, settings and language. ConfigLoad and ConfigSave turn the settings object to and
 * from an encrypted JSON string under one config key. LanguageSave swaps the active string
 * dictionary and raises LanguageChangedEvent. The permission helpers convert between a
 * ten-character 0/1 string and a PermissionSets object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonUtility;
using Entity;
using ProjectBalance31.Models;
using ProjectBalance31.Event;
using ProjectBalance31.HTTP;
using ProjectBalance31.ViewModels;

namespace ProjectBalance31
{
    class EntryPoint
    {
        #region 设备状态位

        /// <summary>
        /// Single-bit masks for a device status value, each tested with a bitwise AND. For example,
        /// a status of 0x81 has bit7_NotCalibration and bit0_Stable set and every other flag clear.
        /// </summary>
        public const int bit7_NotCalibration = 1 << 7;//0x80
        public const int bit6_HardwareProblem = 1 << 6;//0x40
        public const int bit5_LowBatteryFlag = 1 << 5;//0x20
        public const int bit4_WorkRecordInsert = 1 << 4;//0x10
        public const int bit3_RequestPayment = 1 << 3;//0x08
        public const int bit2_CanNotKTare = 1 << 2;//0x04
        public const int bit1_CanNotSetzero = 1 << 1;//0x02
        public const int bit0_Stable = 1;//0x01

        #endregion

        #region 主机密码通知通告相关

        /// <summary>
        /// 基站操作密码拆分成DWORD，基站共有60个可用的DWORD
        /// </summary>
        public const int countIniItemNotify = 60;

        #endregion

        public const string SimplifiedChineseCode = "zh-CN";
        public const string EnglishCode = "en-US";

        /// <summary>
        /// Shared static references used by windows and pages. LanguageSave reads vmAppSetting, so
        /// that field must be assigned before LanguageSave is called.
        /// </summary>
        public static IServerManager serverHelper = null;
        public static WinLogin loginWindow;
        public static WinMain mainWindow;

        public static WinLoginViewModel vmLogin;
        public static WinMainViewModel vmRoot;
        public static Page_DeviceMonitorViewModel vmDeviceMonitor;
        public static Page_DeviceSettingViewModel vmDeviceSetting;
        public static Page_RecordViewModel vmRecordView;
        public static Page_ChartsViewModel vmCharts;
        public static Page_PayViewModel vmPayRoot;
        public static Page_PayAccountViewModel vmPayAccount;

        public static WinCashDeviceViewModel vmCashDevice;
        public static WinDevicesTreeViewModel vmDevicesTreeView;

        public static Page_PayDetailViewModel vmPayDetails;
        public static Page_MoreViewModel vmMore;
        public static Page_DeviceIniFileViewModel vmDeviceIniFile;
        public static Page_FirewareUpdateViewModel vmFirewareUpdate;
        public static WinAccountManageViewModel vmAccountManage;
        public static WinAppSettingViewModel vmAppSetting;
        #region 权限菜单
        public static ProjectBalance31.ViewModels.Page_ManageCorpViewModel vmManageCorp;
        public static ProjectBalance31.ViewModels.Page_ManageUserViewModel vmManageUser;
        public static ProjectBalance31.ViewModels.Page_ManageDeviceViewModel vmManageDevice;
        #endregion
        public static WinSelectOperateViewModel vmSelectOperate;

        /// <summary>
        /// Key/value store behind three keys: the encrypted settings blob, the language code and
        /// the two flags read in Main.
        /// </summary>
        private static ConfigManager config = new ConfigManager();
        public static ConfigSets AppSetting;
        const string appSetCfgKey = "configAll";

        private static string _languageCfg;
        const string languageCfgKey = "Language";
        public static LanguageInfo CurrentLanguage;
        const string galsaviaLvKey = "yh";
        const string thridToolNameKey = "3rdToolName";
        public static bool isGalsaviaLv = false;
        public static string ThridToolName = "EplLabel-1.0.3.20200108.exe";
        public const string GalsaviaProductKeyNumberString = "YOUR_PRODUCT_KEY";

        #region 当前登录的账户的属性

        public static UserInfo user;
        public static PermissionSets user_permission;

        #endregion

        /// <summary>
        /// Raised only by LanguageSave, with a null sender and the new CurrentLanguage, after the
        /// resources have been swapped.
        /// </summary>
        public static event OperLanguageChangedEvent LanguageChangedEvent;

        /// <summary>
        /// 是否退出应用程序
        /// </summary>
        public static bool WantToExit = false;

        /// <summary>
        /// Kept because Main calls Run and sets MainWindow and ShutdownMode on it after the login
        /// loop starts.
        /// </summary>
        static System.Windows.Application app = null;

        public static ResourceDictionary Resources
        {
            get { return Application.Current.Resources; }
        }

        /// <summary>
        /// WPF windows require a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Creating the Application also sets Application.Current, which the resource code
            // below depends on.
            app = new Application();
            WantToExit = false;

            // Only two dictionaries are registered: the base one and zh-CN. A culture with no
            // dictionary of its own falls back to the base one below.
            Application.Current.Resources.MergedDictionaries.Clear();
            // 创建初始语言资源文件
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(@"/ProjectBalance31;component/I18R/StringResource.xaml", UriKind.Relative) });
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(@"/ProjectBalance31;component/I18R/StringResource.zh-CN.xaml", UriKind.Relative) });
            // Snapshot taken so the search below does not run over the collection it later removes
            // from and adds to.
            List<ResourceDictionary> lstResource = new List<ResourceDictionary>();
            foreach (var res in Application.Current.Resources.MergedDictionaries)
            {
                lstResource.Add(res);
            }

            CurrentLanguage = new LanguageInfo();
            _languageCfg = config.GetAppSetting(languageCfgKey);
            // A blank stored setting means the OS UI culture is used. For example, "ja-JP" asks
            // for StringResource.ja-JP.xaml, finds nothing, and falls back to English.
            CurrentLanguage.Code = string.IsNullOrWhiteSpace(_languageCfg) ? System.Threading.Thread.CurrentThread.CurrentUICulture.Name : _languageCfg;
            string requestedCulture = string.Format(@"/ProjectBalance31;component/I18R/StringResource.{0}.xaml", CurrentLanguage.Code);
            ResourceDictionary resourceDictionary = null;
            if (lstResource.Any(d => d.Source != null && d.Source.OriginalString.Equals(requestedCulture)))
            {
                resourceDictionary =
                   lstResource.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            }
            // On fallback the code is forced to en-US, so CurrentLanguage matches the base
            // dictionary that is now used.
            if (resourceDictionary == null)
            {
                CurrentLanguage.Code = EntryPoint.EnglishCode;
                requestedCulture = "/ProjectBalance31;component/I18R/StringResource.xaml";
                if (lstResource.Any(d => d.Source != null && d.Source.OriginalString.Equals(requestedCulture)))
                {
                    resourceDictionary =
                        lstResource.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.Equals(requestedCulture));
                }
            }
            // Removing and re-adding moves the chosen dictionary to the end of the list, where WPF
            // resource lookup gives it priority over the other one. With zh-CN it is already last,
            // so the order does not change.
            if (resourceDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            string galsaviaLvSetting = config.GetAppSetting(galsaviaLvKey);
            // The flag is on only when a non-blank value is read as true by Convert.ToBoolean.
            isGalsaviaLv = !string.IsNullOrWhiteSpace(galsaviaLvSetting) && Convert.ToBoolean(galsaviaLvSetting);
            // Without a setting the built-in tool name stays.
            string toolNameSetting = config.GetAppSetting(thridToolNameKey);
            if (!string.IsNullOrWhiteSpace(toolNameSetting))
                ThridToolName = toolNameSetting;

            // Fills AppSetting before any window is created.
            ConfigLoad();

            serverHelper = new ServerManager(3);
            loginWindow = new WinLogin();
            // Without explicit shutdown, closing the login dialog or the main dialog would end the
            // application between passes of the loop.
            app.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

            Logger.Init();
            try
            {
                Logger.ClearLogByLongTime();//开启日志清理模块
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("系统日志清理出错：" + ex.Message);
            }

            // Each pass shows login and then, on success, the main window modally. When the main
            // window closes, control returns here for a fresh login.
            while (!WantToExit)
            {
                if (WantToExit)
                    break;
                mainWindow = null;
                //创建登录窗口
                if (loginWindow == null)
                {
                    loginWindow = new WinLogin();
                }
                app.MainWindow = loginWindow;
                //显示登录窗口
                if (!loginWindow.ShowDialog().GetValueOrDefault())
                {
                    WantToExit = true;
                    if(Application.Current != null)
                        Application.Current.Shutdown();
                    break;
                }
                else//登录成功继续弹出主窗口 
                {
                    // Cleared so the next pass builds a new login window, because a closed WPF
                    // window cannot be shown again.
                    loginWindow = null;
                    //创建主窗口
                    if (mainWindow == null)
                    {
                        mainWindow = new WinMain();
                    }
                    app.MainWindow = mainWindow;
                    //显示主界面
                    mainWindow.ShowDialog();
                }
            }
            app.Run();
            // Runs only after Run returns.
            Logger.Destroy();

        }

        /// <summary>
        /// Keeps a list of keys in step with a checkbox. Checked adds the key once, so duplicates
        /// never arise. An unchecked or indeterminate (null) state removes it.
        /// </summary>
        public static void UpdateChangeList(CheckBox theCheck, string theKey, List<string> theList)
        {
            if (theCheck.IsChecked.GetValueOrDefault())
            {
                if (!theList.Contains(theKey))
                {
                    theList.Add(theKey);
                }
            }
            else
            {
                if (theList.Contains(theKey))
                {
                    theList.Remove(theKey);
                }
            }
        }

        /// <summary>
        /// Reads the stored string, base64-decrypts it and deserializes it as JSON. When that
        /// yields null, the defaults are used, but they are written back only when ConfigSave is
        /// called.
        /// </summary>
        public static void ConfigLoad() 
        {
            AppSetting = JsonHelper.DeserializeObject<ConfigSets>(EnDecrypt.DecryptBase64(config.GetAppSetting(appSetCfgKey)));
            if (AppSetting == null)
            {
                ConfigDefault();
            }
        }

        /// <summary>
        /// The reverse of ConfigLoad: serialize, encrypt, then store under the same key. Failures
        /// are logged and not rethrown, so callers cannot tell whether the save succeeded.
        /// </summary>
        public static void ConfigSave() 
        {
            try
            {
                string configText = JsonHelper.SerializeObject(AppSetting);
                configText = EnDecrypt.EncryptBase64(configText);
                config.SaveAppSetting(appSetCfgKey, configText);
            }
            catch (System.Exception ex) 
            {
                Logger.WriteSysErr("ConfigSave：" + ex.Message);
            }
        }

        public static void LanguageSave()
        {
            try
            {
                // The new language is the entry at the settings view model's selected index.
                EntryPoint.CurrentLanguage = CopyHelper.Copy<LanguageInfo>(EntryPoint.vmAppSetting.Languages[EntryPoint.vmAppSetting.LangSelectedIndex]);
                List<ResourceDictionary> lstResource = new List<ResourceDictionary>();
                foreach (var res in Application.Current.Resources.MergedDictionaries)
                {
                    lstResource.Add(res);
                }
                string requestedCulture = string.Empty;
                string lang = EntryPoint.CurrentLanguage.Code;
                requestedCulture = string.Format(@"/ProjectBalance31;component/I18R/StringResource.{0}.xaml", lang);
                // The same lookup as in Main, but on fallback the code stays the selected one.
                // That code is what gets saved below.
                ResourceDictionary resourceDictionary =
                lstResource.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                if (resourceDictionary == null)
                {
                    requestedCulture = "/ProjectBalance31;component/I18R/StringResource.xaml";
                    resourceDictionary =
                    lstResource.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
                }
                if (resourceDictionary != null)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                }
                config.SaveAppSetting(languageCfgKey, EntryPoint.CurrentLanguage.Code);
                #region 语言切换后重新实例化dataGrid ItemsSource以更新表列头名称
                // Raised last so handlers such as data-grid header rebuilding see the new strings
                // and the saved code.
                if (LanguageChangedEvent != null)
                {
                    LanguageChangedEvent(null, CurrentLanguage);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, such as an out-of-range index, is logged and leaves the remaining
                // steps undone.
                Logger.WriteSysErr("LanguageSave：" + ex.Message);
            }

        }

        /// <summary>
        /// Default settings turn on every column and leave every extension header empty. They also
        /// set a default server address, port 18019, a 3-second timeout and a page size of 20.
        /// </summary>
        private static void ConfigDefault() 
        {
            AppSetting = new ConfigSets();
            AppSetting.Server_IP = "http://www.scaleserver.example";
            AppSetting.Server_Port = 18019;
            AppSetting.Server_TimeOutSecond = 3;
            AppSetting.Server_PageSize = 20;

            AppSetting.Enable_CorpNameCn = true;
            AppSetting.Enable_customer = true;
            AppSetting.Enable_Device_Info = true;
            AppSetting.Enable_goods = true;
            AppSetting.Enable_GrossWeight = true;
            AppSetting.Enable_NetWeight = true;
            AppSetting.Enable_RecordType = true;
            AppSetting.Enable_Remark = true;
            AppSetting.Enable_TareWeight = true;
            AppSetting.Enable_timeStart = true;
            AppSetting.Enable_Amount = true;
            AppSetting.Enable_Unit = true;
            AppSetting.Enable_unitprice = true;
            AppSetting.Enable_extvalue1 = true;
            AppSetting.Enable_extvalue2 = true;
            AppSetting.Enable_extvalue3 = true;
            AppSetting.Enable_extvalue4 = true;
            AppSetting.Enable_extvalue5 = true;
            AppSetting.Enable_extvalue6 = true;
            AppSetting.Enable_extvalue7 = true;
            AppSetting.Enable_extvalue8 = true;

            AppSetting.Header_extvalue1 = string.Empty;
            AppSetting.Header_extvalue2 = string.Empty;
            AppSetting.Header_extvalue3 = string.Empty;
            AppSetting.Header_extvalue4 = string.Empty;
            AppSetting.Header_extvalue5 = string.Empty;
            AppSetting.Header_extvalue6 = string.Empty;
            AppSetting.Header_extvalue7 = string.Empty;
            AppSetting.Header_extvalue8 = string.Empty;
        }



        #region 解析登陆返回的用户权限字符
        /// <summary>
        /// Each of the ten positions maps to one permission, and only the character '1' grants it.
        /// For example, "1000000001" enables only SyncMeterage and AccountManage. A blank string or
        /// one of any other length returns a PermissionSets with its default values.
        /// </summary>
        public static PermissionSets GetPermissionsFromRtnString(string strPermissions)
        {
            PermissionSets permission = new PermissionSets();
            if (string.IsNullOrWhiteSpace(strPermissions) || strPermissions.Length != 10)
                return permission;

            permission.Enable_Modify_SyncMeterage = strPermissions[0] == '1';
            permission.Enable_Modify_SyncLocal = strPermissions[1] == '1';
            permission.Enable_Modify_SyncRun = strPermissions[2] == '1';
            permission.Enable_Modify_DataGridHeader = strPermissions[3] == '1';
            permission.Enable_Operate_PayAccount = strPermissions[4] == '1';
            permission.Enable_Modify_PrintDesigner = strPermissions[5] == '1';
            permission.Enable_RecordAndChartsSelect = strPermissions[6] == '1';
            permission.Enable_Modify_Record = strPermissions[7] == '1';
            permission.Enable_UploadFwFile = strPermissions[8] == '1';
            permission.Enable_AccountManage = strPermissions[9] == '1';

            return permission;
        }

        /// <summary>
        /// Inverse of GetPermissionsFromRtnString, writing the same ten positions in the same
        /// order. A null input returns an empty string, which the parser turns back into a default
        /// PermissionSets. Any character other than '1' parses as false and is written back as '0'.
        /// </summary>
        public static string GetStringFromPermissions(PermissionSets permission)
        {
            string strPermissions = string.Empty;
            if (permission == null)
                return strPermissions;

            strPermissions = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}",
                permission.Enable_Modify_SyncMeterage ? 1 : 0,
                permission.Enable_Modify_SyncLocal ? 1 : 0,
                permission.Enable_Modify_SyncRun ? 1 : 0,
                permission.Enable_Modify_DataGridHeader ? 1 : 0,
                permission.Enable_Operate_PayAccount ? 1 : 0,
                permission.Enable_Modify_PrintDesigner ? 1 : 0,
                permission.Enable_RecordAndChartsSelect ? 1 : 0,
                permission.Enable_Modify_Record ? 1 : 0,
                permission.Enable_UploadFwFile ? 1 : 0,
                permission.Enable_AccountManage ? 1 : 0);

            return strPermissions;
        }
        #endregion
    }
}
