/*
 * Holds the bindable state of a device management page: a collection of DeviceTreeViewModel nodes,
 * two selected nodes and a delete flag. Every setter raises PropertyChanged with its own property
 * name on each assignment, whether or not the value changed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_ManageDeviceViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<DeviceTreeViewModel> _deviceLst;
        public ObservableCollection<DeviceTreeViewModel> DeviceLst
        {
            get { return _deviceLst; }
            set
            {
                _deviceLst = value;
                OnPropertyChanged("DeviceLst");
            }
        }
        /// <summary>
        /// Holds a DeviceTreeViewModel, the same type as DeviceSelected. The two selections are
        /// separate fields, set independently, and neither one updates the other.
        /// </summary>
        private DeviceTreeViewModel _corpSelected;
        public DeviceTreeViewModel CorpSelected
        {
            get { return _corpSelected; }
            set
            {
                _corpSelected = value;
                OnPropertyChanged("CorpSelected");
            }
        }
        private DeviceTreeViewModel _deviceSelected;
        public DeviceTreeViewModel DeviceSelected
        {
            get { return _deviceSelected; }
            set
            {
                _deviceSelected = value;
                OnPropertyChanged("DeviceSelected");
            }
        }
        /// <summary>
        /// Starts false, and this class never changes it, so it stays false until something outside
        /// assigns it.
        /// </summary>
        private bool _canDeleteDevice = false;
        public bool CanDeleteDevice
        {
            get { return _canDeleteDevice; }
            set
            {
                _canDeleteDevice = value;
                OnPropertyChanged("CanDeleteDevice");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
