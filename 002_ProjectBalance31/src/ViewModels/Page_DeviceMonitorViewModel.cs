/*
 * Holds the bindable state of a device monitor page: a collection of DeviceItemShow rows with a
 * selected index, a collection of CorpItem entries with its own index, filter and toolbar text,
 * and three commands, each paired with a busy flag. Every property setter stores its value and
 * then raises PropertyChanged with the property's name, even when the value has not changed.
 * Setting StrDeviceInfo runs OnDeviceInfoChanged. That method rebuilds ShowAllDeviceInfosAvailable
 * as a suggestion list, taking the Device_Info of every row whose Show is true in
 * EntryPoint.vmDeviceMonitor.DeviceCollection.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ProjectBalance31.ViewModels
{
    public class Page_DeviceMonitorViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<DeviceItemShow> _deviceCollection = null;
        public ObservableCollection<DeviceItemShow> DeviceCollection
        {
            get { return _deviceCollection; }
            set
            {
                _deviceCollection = value;
                this.OnPropertyChanged("DeviceCollection");
            }
        }
        private string _deviceToolbarShow;
        public string DeviceToolbarShow
        {
            get { return _deviceToolbarShow; }
            set
            {
                _deviceToolbarShow = value;
                this.OnPropertyChanged("DeviceToolbarShow");
            }
        }
        /// <summary>
        /// Starts at 0, the first row, not -1, so an index is in place before any row exists.
        /// </summary>
        private int _deviceSelectIndex = 0;
        public int DeviceSelectIndex
        {
            get { return _deviceSelectIndex; }
            set
            {
                _deviceSelectIndex = value;
                this.OnPropertyChanged("DeviceSelectIndex");
            }
        }

        private bool _showFilter;
        public bool ShowFilter
        {
            get { return _showFilter; }
            set
            {
                _showFilter = value;
                this.OnPropertyChanged("ShowFilter");
            }
        }
        private string _filterBtnContent;
        public string FilterBtnContent
        {
            get { return _filterBtnContent; }
            set
            {
                _filterBtnContent = value;
                this.OnPropertyChanged("FilterBtnContent");
            }
        }
        private string _strDeviceInfo;
        public string StrDeviceInfo
        {
            get { return _strDeviceInfo; }
            set
            {
                _strDeviceInfo = value;
                OnPropertyChanged("StrDeviceInfo");
                // OnDeviceInfoChanged reads StrDeviceInfo back through the getter, so it must run
                // after the field is stored. Listeners of StrDeviceInfo are notified before
                // ShowAllDeviceInfosAvailable changes.
                OnDeviceInfoChanged();
            }
        }
        /// <summary>
        /// Suggestion list for the device text. OnDeviceInfoChanged replaces it with a new list
        /// each time rather than editing it, because List&lt;string&gt; raises no collection events
        /// and only this setter's PropertyChanged reaches the view.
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
        private ObservableCollection<CorpItem> _corpCollection;
        public ObservableCollection<CorpItem> CorpCollection
        {
            get { return _corpCollection; }
            set
            {
                _corpCollection = value;
                this.OnPropertyChanged("CorpCollection");
            }
        }
        private int _corpSelectIndex = 0;
        public int CorpSelectIndex
        {
            get { return _corpSelectIndex; }
            set
            {
                _corpSelectIndex = value;
                this.OnPropertyChanged("CorpSelectIndex");
            }
        }
        /// <summary>
        /// Each command here is paired with an IsDoing flag that starts false. This class only
        /// stores and notifies the flags and never sets them itself.
        /// </summary>
        public RelayCommand ChooseCMD { get; set; }
        private bool _isDoingChoose = false;
        public bool IsDoingChoose
        {
            get { return _isDoingChoose; }
            set
            {
                _isDoingChoose = value;
                this.OnPropertyChanged("IsDoingChoose");
            }
        }
        public RelayCommand KTareCMD { get; set; }
        private bool _isDoingKTare = false;
        public bool IsDoingKTare
        {
            get { return _isDoingKTare; }
            set
            {
                _isDoingKTare = value;
                this.OnPropertyChanged("IsDoingKTare");
            }
        }
        public RelayCommand SetZeroCMD { get; set; }
        private bool _isDoingSetZero = false;
        public bool IsDoingSetZero
        {
            get { return _isDoingSetZero; }
            set
            {
                _isDoingSetZero = value;
                this.OnPropertyChanged("IsDoingSetZero");
            }
        }
        /// <summary>
        /// Picks one of three cases. Blank or whitespace text lists every shown Device_Info. Text
        /// that is not an exact, case-sensitive entry lists the case-insensitive substring matches.
        /// An exact entry narrows the list to that entry. Example with entries "XAB1" and "YZ2":
        /// the text "xab1" is not exact, so it yields ["XAB1"] through the substring path, while
        /// "XAB1" is exact and yields ["XAB1"] through the last branch.
        /// </summary>
        private void OnDeviceInfoChanged()
        {
            if (string.IsNullOrWhiteSpace(StrDeviceInfo))
            {
                // Only rows with Show set to true are offered. A null DeviceCollection on
                // EntryPoint.vmDeviceMonitor makes Where throw ArgumentNullException.
                ShowAllDeviceInfosAvailable = EntryPoint.vmDeviceMonitor.DeviceCollection.Where(o => o.Show).Select(p => p.Device_Info).ToList();
                return;
            }
            // Built once and used both for the exact test and for the substring search.
            // List<string>.Contains uses ordinal, case-sensitive string equality.
            var shownDeviceInfos = EntryPoint.vmDeviceMonitor.DeviceCollection.Where(o => o.Show).Select(p => p.Device_Info).ToList();
            if (shownDeviceInfos.Contains(StrDeviceInfo))
            {
                //不处理
            }
            else
            {

                // For partial input, this is a substring test that ignores case, so "ab"
                // matches "XAB1". When nothing matches, the result is an empty list, not null.
                var matches = shownDeviceInfos.Where(x => x.ToLowerInvariant().Contains(StrDeviceInfo.ToLowerInvariant()));
                ShowAllDeviceInfosAvailable = matches != null ? matches.ToList() : new List<string>();
                return;
            }
            // Reached only on an exact match. A list that holds just the typed text is left as it
            // is; any other list, or none yet, is narrowed to the typed text alone.
            if (ShowAllDeviceInfosAvailable != null && ShowAllDeviceInfosAvailable.Count == 1 && ShowAllDeviceInfosAvailable[0] == StrDeviceInfo)
            {
                //不处理     
            }
            else
            {
                // Replacing the list raises PropertyChanged. The branch above skips this when the
                // list already holds just this text, so retyping the same exact entry sends no
                // extra notification.
                ShowAllDeviceInfosAvailable = new List<string>() { StrDeviceInfo };
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it passes the name string as given,
        /// and bindings match it against property names.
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
