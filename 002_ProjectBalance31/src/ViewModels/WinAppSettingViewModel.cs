/*
 * Backs an application settings window with a tab list and its selected index, a ConfigSets
 * instance, and a language list and its selected index. Every property except TabAll notifies when
 * replaced; TabAll is a plain auto-property.
 */
using Entity;
using ProjectBalance31.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinAppSettingViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        public ObservableCollection<ToolbarItem> TabAll { get; set; }

        private int _tabSelectedIndex;
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                OnPropertyChanged("TabSelectedIndex");
            }
        }

        private ConfigSets _appSetting;
        /// <summary>
        /// Notifies only when the whole ConfigSets is swapped. Edits to its members raise
        /// PropertyChanged on the ConfigSets itself, so bindings that go through AppSetting pick up
        /// both kinds of change.
        /// </summary>
        public ConfigSets AppSetting
        {
            get { return _appSetting; }
            set
            {
                _appSetting = value;
                OnPropertyChanged("AppSetting");
            }
        }

        private ObservableCollection<LanguageInfo> _languages;
        public ObservableCollection<LanguageInfo> Languages
        {
            get { return _languages; }
            set
            {
                _languages = value;
                OnPropertyChanged("Languages");
            }
        }

        /// <summary>
        /// Starts at 0 and is not tied to Languages here, so it is not adjusted when Languages is
        /// replaced.
        /// </summary>
        private int _langSelectedIndex;
        public int LangSelectedIndex
        {
            get { return _langSelectedIndex; }
            set
            {
                _langSelectedIndex = value;
                OnPropertyChanged("LangSelectedIndex");
            }
        }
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
