/*
 * Holds the bindable state of a corporation management page: a collection of CorpTreeViewModel
 * nodes, the selected node, and the two NewCorpName strings for a new entry. Each setter stores
 * its value and raises PropertyChanged with the property name, even when the value is unchanged.
 * Nothing here ties CorpSelected to CorpLst, so the selected node need not belong to the
 * collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_ManageCorpViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Replacing the collection raises PropertyChanged. Adding or removing nodes is reported by
        /// ObservableCollection's own CollectionChanged event instead.
        /// </summary>
        private ObservableCollection<CorpTreeViewModel> _corpLst;
        public ObservableCollection<CorpTreeViewModel> CorpLst
        {
            get { return _corpLst; }
            set
            {
                _corpLst = value;
                OnPropertyChanged("CorpLst");
            }
        }
        private CorpTreeViewModel _corpSelected;
        public CorpTreeViewModel CorpSelected
        {
            get { return _corpSelected; }
            set
            {
                _corpSelected = value;
                OnPropertyChanged("CorpSelected");
            }
        }

        private string _newCorpNameCn;
        public string NewCorpNameCn
        {
            get { return _newCorpNameCn; }
            set
            {
                _newCorpNameCn = value;
                OnPropertyChanged("NewCorpNameCn");
            }
        }

        private string _newCorpNameEn;
        public string NewCorpNameEn
        {
            get { return _newCorpNameEn; }
            set
            {
                _newCorpNameEn = value;
                OnPropertyChanged("NewCorpNameEn");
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
