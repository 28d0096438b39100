/*
 * Holds the bindable state of a device settings page: the device text and its suggestion list, tab
 * items and a tab index, a search command, the current device info, a log collection, and three
 * sync blocks. Each sync block holds a DeviceInfoLocal, DeviceInfoMeterage or DeviceInfoRun
 * object, a change list and a select-all flag. Setters store the value and raise PropertyChanged
 * with the property name on every assignment. Setting StrDeviceInfo runs OnDeviceInfoChanged,
 * which filters EntryPoint.vmRoot.DeviceInfoLst into ShowAllDeviceInfosAvailable; unlike the
 * monitor page, there is no Show filter on the source list.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ProjectBalance31.ViewModels
{
    public class Page_DeviceSettingViewModel : INotifyPropertyChanged
    {
        private string _strDeviceInfo;
        public string StrDeviceInfo
        {
            get { return _strDeviceInfo; }
            set
            {
                _strDeviceInfo = value;
                OnPropertyChanged("StrDeviceInfo");
                // OnDeviceInfoChanged reads StrDeviceInfo through the getter, so the field must be
                // stored first. StrDeviceInfo listeners hear of the change before the suggestion
                // list is replaced.
                OnDeviceInfoChanged();
            }
        }
        /// <summary>
        /// Holds either the shared DeviceInfoLst itself, for blank text, or a freshly built list.
        /// Its contents are never edited in place by this class.
        /// </summary>
        private List<string> _showAllDeviceInfosAvailable;
        public List<string> ShowAllDeviceInfosAvailable
        {
            get
            {
                return _showAllDeviceInfosAvailable;
            }
            set
            {
                _showAllDeviceInfosAvailable = value;
                OnPropertyChanged("ShowAllDeviceInfosAvailable");
            }
        }
        /// <summary>
        /// An auto-property, so replacing the collection raises no PropertyChanged. Adding or
        /// removing tabs is still reported by ObservableCollection's own CollectionChanged event.
        /// </summary>
        public ObservableCollection<ToolbarItem> TabSyncAll { get; set; }
        private int _tabSelectedIndex = 0;
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                OnPropertyChanged("TabSelectedIndex");
            }
        }

        public RelayCommand SearchCMD { get; set; }
        /// <summary>
        /// An auto-property, unlike the other flags here: assigning it raises no PropertyChanged.
        /// </summary>
        public bool IsDoingSearch { get; set; }
        private DeviceInfoLocal _currentDeviceInfo;
        public DeviceInfoLocal CurrentDeviceInfo
        {
            get { return _currentDeviceInfo; }
            set
            {
                _currentDeviceInfo = value;
                this.OnPropertyChanged("CurrentDeviceInfo");
            }
        }
        #region Sync        
        /// <summary>
        /// The three sync blocks share one shape: a device-info object, a change list and, in the
        /// region below, a CheckAllChoose flag. Each block has its own fields, so a change to one
        /// raises only its own property names.
        /// </summary>
        private DeviceInfoLocal _syncLocal;
        public DeviceInfoLocal SyncLocal
        {
            get { return _syncLocal; }
            set
            {
                _syncLocal = value;
                this.OnPropertyChanged("SyncLocal");
            }
        }
        /// <summary>
        /// Only replacing the list notifies the view. Add or Remove on the existing
        /// List&lt;string&gt; raises nothing.
        /// </summary>
        private List<string> _changeListSyncLocal;
        public List<string> ChangeListSyncLocal
        {
            get { return _changeListSyncLocal; }
            set
            {
                _changeListSyncLocal = value;
                this.OnPropertyChanged("ChangeListSyncLocal");
            }
        }

        private DeviceInfoMeterage _syncMeterage;
        public DeviceInfoMeterage SyncMeterage
        {
            get { return _syncMeterage; }
            set
            {
                _syncMeterage = value;
                this.OnPropertyChanged("SyncMeterage");
            }
        }
        private List<string> _changeListSyncMeterage;
        public List<string> ChangeListSyncMeterage
        {
            get { return _changeListSyncMeterage; }
            set
            {
                _changeListSyncMeterage = value;
                this.OnPropertyChanged("ChangeListSyncMeterage");
            }
        }

        private DeviceInfoRun _syncRun;
        public DeviceInfoRun SyncRun
        {
            get { return _syncRun; }
            set
            {
                _syncRun = value;
                this.OnPropertyChanged("SyncRun");
            }
        }
        private List<string> _changeListSyncRun;
        public List<string> ChangeListSyncRun
        {
            get { return _changeListSyncRun; }
            set
            {
                _changeListSyncRun = value;
                this.OnPropertyChanged("ChangeListSyncRun");
            }
        }
        #endregion
        private ObservableCollection<LogEntity> _logCollection;
        public ObservableCollection<LogEntity> LogCollection
        {
            get { return _logCollection; }
            set
            {
                _logCollection = value;
                this.OnPropertyChanged("LogCollection");
            }
        }
        #region CheckBoxAllChoose
        /// <summary>
        /// One select-all flag per sync block. This class stores and notifies them but does not
        /// apply them to the change lists or the device-info objects.
        /// </summary>
        private bool _checkAllChooseSyncLocal;
        public bool CheckAllChooseSyncLocal
        {
            get { return _checkAllChooseSyncLocal; }
            set
            {
                _checkAllChooseSyncLocal = value;
                this.OnPropertyChanged("CheckAllChooseSyncLocal");
            }
        }
        private bool _checkAllChooseSyncMeterage;
        public bool CheckAllChooseSyncMeterage
        {
            get { return _checkAllChooseSyncMeterage; }
            set
            {
                _checkAllChooseSyncMeterage = value;
                this.OnPropertyChanged("CheckAllChooseSyncMeterage");
            }
        }
        private bool _checkAllChooseSyncRun;
        public bool CheckAllChooseSyncRun
        {
            get { return _checkAllChooseSyncRun; }
            set
            {
                _checkAllChooseSyncRun = value;
                this.OnPropertyChanged("CheckAllChooseSyncRun");
            }
        }
        #endregion
        /// <summary>
        /// Three outcomes. Blank or whitespace text shows the whole DeviceInfoLst. Text that is not
        /// an exact, case-sensitive entry shows the case-insensitive substring matches. An exact
        /// entry shows just that entry. Example with entries "AB12" and "CD34": "b1" yields
        /// ["AB12"], "ab12" also yields ["AB12"] through the substring path, "AB12" yields ["AB12"]
        /// through the final branch, and "zz" yields an empty list.
        /// </summary>
        private void OnDeviceInfoChanged()
        {
            if (string.IsNullOrWhiteSpace(StrDeviceInfo))
            {
                // Assigns the same list object, not a copy. Until the next assignment both names
                // refer to one list, so an edit through either one changes both.
                ShowAllDeviceInfosAvailable = EntryPoint.vmRoot.DeviceInfoLst;
                return;
            }
            // An exact match falls through to the check below. Anything else is treated as partial
            // input: a substring test that ignores case, so "ab" matches "XAB1".
            if (EntryPoint.vmRoot.DeviceInfoLst.Contains(StrDeviceInfo))//精确匹配
            {
                //不处理
            }
            else
            {
                //模糊查询
                var matches = EntryPoint.vmRoot.DeviceInfoLst.Where(x => x.ToLowerInvariant().Contains(StrDeviceInfo.ToLowerInvariant()));

                // With no match the suggestions become an empty list, not null.
                ShowAllDeviceInfosAvailable = matches != null ? matches.ToList() : new List<string>();
                return;
            }
            //如果只匹配到一个，不做提示
            if (ShowAllDeviceInfosAvailable != null && ShowAllDeviceInfosAvailable.Count == 1 && ShowAllDeviceInfosAvailable[0] == StrDeviceInfo)
            {
                //不处理     
            }
            else
            {
                // Reached only on an exact match. Any other list, including an empty one or none
                // yet, becomes the typed text alone.
                ShowAllDeviceInfosAvailable = new List<string>() { StrDeviceInfo };
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it raises the event with this
        /// instance as sender and the given name.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
