/*
 * Holds the bindable state of a firmware update page: a chosen file path, a log collection, and a
 * choose command with its busy flag. FilePath, LogCollection and IsDoingChoose raise
 * PropertyChanged on every set. FileName, FileExt and HRID are auto-properties that raise nothing.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_FirewareUpdateViewModel : INotifyPropertyChanged
    {
        private string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }
        /// <summary>
        /// Nothing in this class derives these from FilePath, so each one must be assigned
        /// separately.
        /// </summary>
        public string FileName { get; set; }
        public string FileExt { get; set; }
        public string HRID { get; set; }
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
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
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
