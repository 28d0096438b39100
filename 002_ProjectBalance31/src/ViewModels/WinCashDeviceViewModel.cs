/*
 * Keeps the form state for editing a cash device: an account ID typed as text, a filtered list of
 * known account IDs to pick from, device info, remark, the selected grid row, a device list and a
 * device selection. Setting PayAccountID raises its own notification first and then calls
 * OnPayAccountIDChanged. That method rebuilds ShowAllPayAccountIDsAvailable and
 * CanShowPayAccountIDForSelected from EntryPoint.vmRoot.PayAccountIDLst. The shared list must
 * exist before PayAccountID is set, since the method calls Count and Contains on it. The other
 * setters only store and notify.
 */
using Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinCashDeviceViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        #region 绑定数据
        private string _payAccountID;
        public string PayAccountID
        {
            get { return _payAccountID; }
            set
            {
                _payAccountID = value;
                OnPropertyChanged("PayAccountID");
                // Runs after the PayAccountID notification, so a handler of that event still sees
                // the previous suggestion list and flag.
                OnPayAccountIDChanged();
            }
        }

        private string _payAccountIDForSelected;
        /// <summary>
        /// Not touched by OnPayAccountIDChanged; only a direct assignment changes it.
        /// </summary>
        public string PayAccountIDForSelected
        {
            get { return _payAccountIDForSelected; }
            set
            {
                _payAccountIDForSelected = value;
                OnPropertyChanged("PayAccountIDForSelected");
            }
        }

        private bool _canShowPayAccountIDForSelected;
        public bool CanShowPayAccountIDForSelected
        {
            get { return _canShowPayAccountIDForSelected; }
            set
            {
                _canShowPayAccountIDForSelected = value;
                OnPropertyChanged("CanShowPayAccountIDForSelected");
            }
        }

        private string _deviceInfo;
        public string DeviceInfo
        {
            get { return _deviceInfo; }
            set
            {
                _deviceInfo = value;
                OnPropertyChanged("DeviceInfo");
            }
        }

        private string _remark;
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                OnPropertyChanged("Remark");
            }
        }

        /// <summary>
        /// Starts at -1, the usual selected-index value for no selection, so the grid begins with
        /// no row selected.
        /// </summary>
        private int _dataGridSelectIndex = -1;
        public int DataGridSelectIndex
        {
            get { return _dataGridSelectIndex; }
            set
            {
                _dataGridSelectIndex = value;
                OnPropertyChanged("DataGridSelectIndex");
            }
        }

        #endregion
        #region 列表数据
        private ObservableCollection<CashDevice> _cashDeviceLst;
        public ObservableCollection<CashDevice> CashDeviceLst
        {
            get { return _cashDeviceLst; }
            set
            {
                _cashDeviceLst = value;
                OnPropertyChanged("CashDeviceLst");
            }
        }

        /// <summary>
        /// A List rather than an ObservableCollection, so a view sees new content only when a list
        /// is assigned and this setter notifies. OnPayAccountIDChanged assigns a list in each
        /// branch except when it keeps an existing one-item exact match.
        /// </summary>
        private List<string> _showAllPayAccountIDsAvailable;
        public List<string> ShowAllPayAccountIDsAvailable
        {
            get { return _showAllPayAccountIDsAvailable; }
            set
            {
                _showAllPayAccountIDsAvailable = value;
                OnPropertyChanged("ShowAllPayAccountIDsAvailable");
            }
        }

        #endregion
        #region 配置界面

        private ObservableCollection<DeviceTreeViewModel> _deviceLst;
        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<DeviceTreeViewModel> DeviceLst
        {
            get { return _deviceLst; }
            set
            {
                _deviceLst = value;
                OnPropertyChanged("DeviceLst");
            }
        }

        private DeviceTreeViewModel _deviceSelected;
        /// <summary>
        /// 当前选择的设备
        /// </summary>
        public DeviceTreeViewModel DeviceSelected
        {
            get { return _deviceSelected; }
            set
            {
                _deviceSelected = value;
                OnPropertyChanged("DeviceSelected");
            }
        }

        #endregion
        #region 选择命令

        public RelayCommand ChooseCMD { get; set; }

        private bool _isDoingChoose;
        /// <summary>
        /// 是否正在选择设备
        /// </summary>
        public bool IsDoingChoose
        {
            get { return _isDoingChoose; }
            set
            {
                _isDoingChoose = value;
                OnPropertyChanged("IsDoingChoose");
            }
        }


        #endregion

        #endregion

        #region 方法
        /// <summary>
        /// 结算账号改变
        /// </summary>
        private void OnPayAccountIDChanged()
        {
            // Empty or whitespace input shows every known account, and the flag says whether there
            // is any. The assigned list is the same instance as EntryPoint.vmRoot.PayAccountIDLst,
            // not a copy.
            if (string.IsNullOrWhiteSpace(PayAccountID))
            {
                ShowAllPayAccountIDsAvailable = EntryPoint.vmRoot.PayAccountIDLst;
                CanShowPayAccountIDForSelected = ShowAllPayAccountIDsAvailable.Count > 0;
                return;
            }
            else
            {
                // List.Contains is an exact, case-sensitive comparison; anything else falls to the
                // case-insensitive substring filter. With known IDs "AB12" and "cd34", the input
                // "b1" gives ["AB12"] and the flag true, while "zz" gives an empty list and the
                // flag false. A null entry in the shared list would throw inside the filter.
                if (!EntryPoint.vmRoot.PayAccountIDLst.Contains(PayAccountID))
                {
                    ShowAllPayAccountIDsAvailable = EntryPoint.vmRoot.PayAccountIDLst.Where(x => x.ToLowerInvariant().Contains(PayAccountID.ToLowerInvariant()))?.ToList() ?? new List<string>();
                }
                else if (ShowAllPayAccountIDsAvailable == null || ShowAllPayAccountIDsAvailable.Count != 1 || ShowAllPayAccountIDsAvailable[0] != PayAccountID)
                {
                    // An exact match narrows the list to that one ID. If the list already holds
                    // just that ID, it is kept as it is.
                    ShowAllPayAccountIDsAvailable = new List<string>() { PayAccountID };
                }
            }

            // Reached from both non-blank branches, including when the exact-match list is kept
            // unchanged, so the flag is recomputed even when the list is not.
            CanShowPayAccountIDForSelected = ShowAllPayAccountIDsAvailable.Count > 0;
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
