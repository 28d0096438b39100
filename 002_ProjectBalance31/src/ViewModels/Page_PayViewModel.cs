/*
 * Holds tab state for a payment page: the ToolbarItem tabs and the selected index, which starts at
 * 0. Only TabSelectedIndex raises PropertyChanged. Replacing TabAll goes unreported, while changes
 * inside its collection are reported by ObservableCollection.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_PayViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<ToolbarItem> TabAll { get; set; }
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
