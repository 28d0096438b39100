/*
 * Backs the main window with a toolbar menu and its selected index, and lists of device info
 * strings and payment account IDs for drop-downs. It also holds a user menu visibility flag and
 * five command and flag pairs: user settings, app settings, language switching, the user menu and
 * re-login. The flags and ToolBarMenuSelectedIndex notify on each assignment. ToolBarMenu, the two
 * lists and the five commands are plain auto-properties that raise nothing, so replacing them
 * after a view binds is not seen by that view.
 */
using Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinMainViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        /// <summary>
        /// Replacing the collection raises nothing, but item changes inside the assigned
        /// ObservableCollection still reach bound views through its own CollectionChanged.
        /// </summary>
        public ObservableCollection<ToolbarItem> ToolBarMenu { get; set; }


        private int _toolBarMenuSelectedIndex;
        public int ToolBarMenuSelectedIndex
        {
            get { return _toolBarMenuSelectedIndex; }
            set
            {
                _toolBarMenuSelectedIndex = value;
                OnPropertyChanged("ToolBarMenuSelectedIndex");
            }
        }




        /// <summary>
        /// 所有硬件信息，用于下拉框选择
        /// </summary>
        public List<string> DeviceInfoLst { get; set; }
        /// <summary>
        /// 所有支付记录账号ID，用于下拉框选择
        /// </summary>
        public List<string> PayAccountIDLst { get; set; }



        /// <summary>
        /// Starts false and is stored independently of IsDoingUserMenu and UserMenuCMD. Nothing
        /// here keeps the visibility flag in step with the user menu command.
        /// </summary>
        private bool _showUserMenu;
        public bool ShowUserMenu
        {
            get { return _showUserMenu; }
            set
            {
                _showUserMenu = value;
                OnPropertyChanged("ShowUserMenu");
            }
        }

        #region 用户设置
        /// <summary>
        /// Like the other commands in this class, it is set through a plain auto-property, so it
        /// needs to be assigned before a view binds to it.
        /// </summary>
        public RelayCommand UserSettingCMD { get; set; }

        /// <summary>
        /// Each IsDoing flag in this class starts false and is independent of its command; nothing
        /// here sets it when the command runs.
        /// </summary>
        private bool _isDoingUserSetting;
        /// <summary>
        /// 标志是否正在进入用户设置页面
        /// </summary>
        public bool IsDoingUserSetting
        {
            get { return _isDoingUserSetting; }
            set
            {
                _isDoingUserSetting = value;
                OnPropertyChanged("IsDoingUserSetting");
            }
        }

        #endregion
        #region 应用设置
        public RelayCommand AppSettingCMD { get; set; }

        private bool _isDoingAppSetting;
        /// <summary>
        /// 标志是否正在进入应用配置页面
        /// </summary>
        public bool IsDoingAppSetting
        {
            get { return _isDoingAppSetting; }
            set
            {
                _isDoingAppSetting = value;
                OnPropertyChanged("IsDoingAppSetting");
            }
        }

        #endregion
        #region 切换语言
        public RelayCommand LanguageSettingCMD { get; set; }

        private bool _isDoingLanguageSetting;
        /// <summary>
        /// 标志是否正在进切换语言页面
        /// </summary>
        public bool IsDoingLanguageSetting
        {
            get { return _isDoingLanguageSetting; }
            set
            {
                _isDoingLanguageSetting = value;
                OnPropertyChanged("IsDoingLanguageSetting");
            }
        }

        #endregion

        #region 用户菜单
        public RelayCommand UserMenuCMD { get; set; }

        private bool _isDoingUserMenu;
        /// <summary>
        /// 标志是否正在进入用户菜单页面
        /// </summary>
        public bool IsDoingUserMenu
        {
            get { return _isDoingUserMenu; }
            set
            {
                _isDoingUserMenu = value;
                OnPropertyChanged("IsDoingUserMenu");
            }
        }

        #endregion
        #region 重新登录

        /// <summary>
        /// Last of the five command and flag pairs, following the same pattern: a non-notifying
        /// command and a notifying flag.
        /// </summary>
        public RelayCommand ReloginCMD { get; set; }

        private bool _isDoingRelogin;
        /// <summary>
        /// 标志是否正在进入重新登录页面
        /// </summary>
        public bool IsDoingRelogin
        {
            get { return _isDoingRelogin; }
            set
            {
                _isDoingRelogin = value;
                OnPropertyChanged("IsDoingRelogin");
            }
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged接口实现
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
