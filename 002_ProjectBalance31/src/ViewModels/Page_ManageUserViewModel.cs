/*
 * Holds the bindable state of a user management page: a collection of AccountTreeViewModel nodes,
 * the selected node, a code and a name for a new user, and three password strings. Each setter
 * stores the value and raises PropertyChanged with its own name. Views bound to any of these
 * properties therefore refresh on every assignment, even a repeated one.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_ManageUserViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Replacing the collection raises PropertyChanged. Changes inside it use
        /// ObservableCollection's own events.
        /// </summary>
        private ObservableCollection<AccountTreeViewModel> _userLst;
        public ObservableCollection<AccountTreeViewModel> UserLst
        {
            get { return _userLst; }
            set {
                _userLst = value;
                OnPropertyChanged("UserLst");
            }
        }

        private AccountTreeViewModel _userSelected;
        public AccountTreeViewModel UserSelected
        {
            get { return _userSelected; }
            set
            {
                _userSelected = value;
                OnPropertyChanged("UserSelected");
            }
        }
        /// <summary>
        /// These strings start null, so a reader before any input gets null, not an empty string.
        /// </summary>
        private string _newUserCode;
        public string NewUserCode
        {
            get
            {
                return _newUserCode;
            }
            set
            {
                _newUserCode = value;
                OnPropertyChanged("NewUserCode");
            }
        }

        private string _newUserName;
        public string NewUserName
        {
            get
            {
                return _newUserName;
            }
            set
            {
                _newUserName = value;
                OnPropertyChanged("NewUserName");
            }
        }
        /// <summary>
        /// The old password, the new one and the repeated new one are kept as separate strings.
        /// This class neither compares Psw_New with Psw_New_Again nor clears any of them.
        /// </summary>
        private string _psw_Old;
        public string Psw_Old
        {
            get { return _psw_Old; }
            set
            {
                _psw_Old = value;
                OnPropertyChanged("Psw_Old");
            }
        }
        private string _psw_New;
        public string Psw_New
        {
            get { return _psw_New; }
            set
            {
                _psw_New = value;
                OnPropertyChanged("Psw_New");
            }
        }
        private string _psw_New_Again;
        public string Psw_New_Again
        {
            get { return _psw_New_Again; }
            set
            {
                _psw_New_Again = value;
                OnPropertyChanged("Psw_New_Again");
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
