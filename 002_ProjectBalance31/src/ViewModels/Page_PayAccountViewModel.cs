/*
 * Holds the bindable state of a payment account page: a collection of PayAccount entries, the
 * entry being edited, three Path_ strings, a grid selection index, and an open-file command with
 * its busy flag. Every setter raises PropertyChanged with its property name on each assignment.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_PayAccountViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<PayAccount> _lstPayAccount;
        public ObservableCollection<PayAccount> LstPayAccount
        {
            get { return _lstPayAccount; }
            set
            {
                _lstPayAccount = value;
                OnPropertyChanged("LstPayAccount");
            }
        }

        /// <summary>
        /// An independent reference. Nothing here keeps it in step with DataGridSelectIndex or
        /// requires it to be an item of LstPayAccount.
        /// </summary>
        private PayAccount _itemEdit;
        public PayAccount ItemEdit
        {
            get { return _itemEdit; }
            set
            {
                _itemEdit = value;
                OnPropertyChanged("ItemEdit");
            }
        }

        /// <summary>
        /// The three Path_ properties are stored and notified separately. This class does not open,
        /// read or check what they hold.
        /// </summary>
        private string _path_AliPublicKey;
        public string Path_AliPublicKey
        {
            get { return _path_AliPublicKey; }
            set
            {
                _path_AliPublicKey = value;
                OnPropertyChanged("Path_AliPublicKey");
            }
        }
        private string _path_AliMerchantPublicKey;
        public string Path_AliMerchantPublicKey
        {
            get { return _path_AliMerchantPublicKey; }
            set
            {
                _path_AliMerchantPublicKey = value;
                OnPropertyChanged("Path_AliMerchantPublicKey");
            }
        }
        private string _path_AliMerchantPrivateKey;
        public string Path_AliMerchantPrivateKey
        {
            get { return _path_AliMerchantPrivateKey; }
            set
            {
                _path_AliMerchantPrivateKey = value;
                OnPropertyChanged("Path_AliMerchantPrivateKey");
            }
        }
        /// <summary>
        /// Starts at -1, unlike the other indexes in these view models, which start at 0. Since -1
        /// is below any valid list index, no row is picked at the start.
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

        /// <summary>
        /// OpenFileCMD is a plain auto-property. IsDoingOpenFile starts false and changes only when
        /// something outside assigns it.
        /// </summary>
        public RelayCommand OpenFileCMD { get; set; }
        private bool _isDoingOpenFile = false;
        public bool IsDoingOpenFile
        {
            get { return _isDoingOpenFile; }
            set
            {
                _isDoingOpenFile = value;
                this.OnPropertyChanged("IsDoingOpenFile");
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
