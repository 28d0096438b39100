/*
 * Holds the bindable state of a device ini-file page. This covers two integer type selectors, a
 * count, the path of the file to load, a header setting and the collection of ini items shown.
 * Each setter stores the value and raises PropertyChanged with the property's name, so bound
 * controls refresh. No setter validates its input.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ProjectBalance31.Models;

namespace ProjectBalance31.ViewModels
{
    public class Page_DeviceIniFileViewModel : INotifyPropertyChanged
    {
        public Page_DeviceIniFileViewModel()
        {
        }

        private int _initType;
        public int InitType
        {
            get { return _initType; }
            set { _initType = value; OnPropertyChanged("InitType"); }
        }

        private int _contentType;
        public int ContentType
        {
            get { return _contentType; }
            set { _contentType = value; OnPropertyChanged("ContentType"); }
        }

        /// <summary>
        /// The count starts at 1 instead of 0. The setter accepts any integer, including zero or
        /// negatives.
        /// </summary>
        private int _initCount = 1;
        public int InitCount
        {
            get { return _initCount; }
            set { _initCount = value; OnPropertyChanged("InitCount"); }
        }

        /// <summary>
        /// Starts null until a path is assigned.
        /// </summary>
        private string _filePathLoad;
        public string FilePathLoad
        {
            get { return _filePathLoad; }
            set { _filePathLoad = value; OnPropertyChanged("FilePathLoad"); }
        }

        /// <summary>
        /// 表头配置
        /// </summary>
        private DataGridHead_Record _headerSetting = null;
        public DataGridHead_Record HeaderSetting
        {
            get { return _headerSetting; }
            set { _headerSetting = value; OnPropertyChanged("HeaderSetting"); }
        }

        private ObservableCollection<DeviceIniItem> _iniData;

        public ObservableCollection<DeviceIniItem> IniData
        {
            get { return _iniData; }
            // Replacing the collection notifies the view. Items added to the existing collection
            // are reported by the ObservableCollection itself.
            set { _iniData = value; OnPropertyChanged("IniData"); }

        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
