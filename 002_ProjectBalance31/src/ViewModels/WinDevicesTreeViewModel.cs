/*
 * Holds a device tree for a picker window: the list of DeviceTreeViewModel nodes and the one
 * currently selected. Both setters store and notify. DeviceSelected is a separate reference that
 * is not checked against DeviceLst, so replacing the list leaves the old selection in place until
 * it is assigned again.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinDevicesTreeViewModel : INotifyPropertyChanged
    {
        #region 公共属性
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

        #region INotifyPropertyChanged接口实现
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
