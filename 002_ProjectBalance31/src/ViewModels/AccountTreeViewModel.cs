/*
 * Holds one node of a tree that mixes companies and user accounts. A node counts as a user when
 * Account is set, and otherwise it reads everything from Corp. Name, Icon, ParentRID, RID and
 * Remark all branch on that one test, so at least one of the two objects must be set before a view
 * reads them, or the getter throws a NullReferenceException. Checked, IsExpand and Permission
 * raise PropertyChanged so bound views refresh. Children go in Nodes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Entity;
using ProjectBalance31.Models;

namespace ProjectBalance31.ViewModels
{
    public class AccountTreeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The nullable Checked starts as false rather than null. It goes through the setter, but
        /// no handler can be attached yet, so nothing is notified.
        /// </summary>
        public AccountTreeViewModel()
        {
            this.Checked = false;
        }

        #region Property

        private bool? _Checked;
        private bool _IsExpand;
        private PermissionSets _permission;

        /// <summary>
        /// For a user with UserNameCn "A", UserCode "u01" and RID "r9", this gives "A(u01)--[r9]".
        /// For a company with CorpNameCn "B" and RID "c1", it gives "B--[c1]".
        /// </summary>
        public string Name
        {
            get
            {
                if (this.IsUserType)
                {
                    return string.Format("{0}({1})--[{2}]", this.Account.UserNameCn, this.Account.UserCode, this.Account.RID);
                }
                return string.Format("{0}--[{1}]", this.Corp.CorpNameCn, this.Corp.RID);
            }
        }

        public string Icon
        {
            get
            {
                // Picks between two fixed path-data strings: the first for a company node, the
                // second for a user node.
                return !this.IsUserType ? @"M10,16v-1L3.01,15L3,19c0,1.11 0.89,2 2,2h14c1.11,0 2,-0.89 2,-2v-4h-7v1h-4zM20,7h-4.01L15.99,5l-2,-2h-4l-2,2v2L4,7c-1.1,0 -2,0.9 -2,2v3c0,1.11 0.89,2 2,2h6v-2h4v2h6c1.1,0 2,-0.9 2,-2L22,9c0,-1.1 -0.9,-2 -2,-2zM14,7h-4L10,5h4v2z" : @"M12,12c2.21,0 4,-1.79 4,-4s-1.79,-4 -4,-4 -4,1.79 -4,4 1.79,4 4,4zM12,14c-2.67,0 -8,1.34 -8,4v2h16v-2c0,-2.66 -5.33,-4 -8,-4z";
            }
        }

        /// <summary>
        /// Only Account is tested, so a node with both Account and Corp set is treated as a user,
        /// and its Corp is ignored by every derived property.
        /// </summary>
        public bool IsUserType
        {
            get
            {
                return (Account != null);
            }
        }

        public bool? Checked
        {
            get
            {
                return this._Checked;
            }
            set
            {
                this._Checked = value;
                this.OnPropertyChanged("Checked");
            }
        }

        public bool IsExpand
        {
            get
            {
                return this._IsExpand;
            }
            set
            {
                this._IsExpand = value;
                this.OnPropertyChanged("IsExpand");
            }
        }

        /// <summary>
        /// 公司
        /// </summary>
        public CorpItem Corp { get; set; }

        /// <summary>
        /// 用户账号
        /// </summary>
        public UserInfo Account { get; set; }

        /// <summary>
        /// 权限
        /// </summary>
        public PermissionSets Permission
        {
            get
            {
                return _permission;
            }
            set
            {
                _permission = value;
                OnPropertyChanged("Permission");
            }
        }

        /// <summary>
        /// A user points to its company through CorpRID, and a company points to its parent company
        /// through ParentRID. Both kinds of node can therefore be matched to a parent by comparing
        /// this value with another node's RID.
        /// </summary>
        public string ParentRID
        {
            get 
            {
                if (this.IsUserType)
                    return this.Account.CorpRID;
                return this.Corp.ParentRID;
            }
        }

        public string RID
        {
            get
            {
                if (IsUserType)
                    return this.Account.RID;
                return this.Corp.RID;
            }

        }

        public string Remark
        {
            get
            {
                if (IsUserType)
                    return this.Account.Remark;
                return this.Corp.Remark;
            }
        }

        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns a collection.
        /// </summary>
        public ObservableCollection<AccountTreeViewModel> Nodes { get; set; }

        public string ViewControl { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Checks the event for subscribers first, so raising a change with no listeners does
        /// nothing.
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
