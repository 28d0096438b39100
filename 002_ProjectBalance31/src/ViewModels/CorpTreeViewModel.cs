/*
 * Holds one company node of a company-only tree. Name, ParentRID and RID all read straight from
 * Corp, so Corp must be assigned before any of them is read. Checked and IsExpand raise
 * PropertyChanged for bound views, and Nodes holds the child companies.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Entity;

namespace ProjectBalance31.ViewModels
{
    public class CorpTreeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Checked starts as false rather than null.
        /// </summary>
        public CorpTreeViewModel()
        {
            this.Checked = false;
        }

        #region Property

        private bool? _Checked;
        private bool _IsExpand;

        public string Name
        {
            get
            {
                // With CorpNameCn "B" and RID "c1", this yields "B--[c1]".
                return string.Format("{0}--[{1}]", this.Corp.CorpNameCn, this.Corp.RID);
            }
        }

        public string Icon
        {
            get
            {
                // The same path-data string is used for every node, whatever the company.
                return @"M10,16v-1L3.01,15L3,19c0,1.11 0.89,2 2,2h14c1.11,0 2,-0.89 2,-2v-4h-7v1h-4zM20,7h-4.01L15.99,5l-2,-2h-4l-2,2v2L4,7c-1.1,0 -2,0.9 -2,2v3c0,1.11 0.89,2 2,2h6v-2h4v2h6c1.1,0 2,-0.9 2,-2L22,9c0,-1.1 -0.9,-2 -2,-2zM14,7h-4L10,5h4v2z";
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
        /// Matching this against another node's RID places a company under its parent.
        /// </summary>
        public string ParentRID
        {
            get 
            {
                return this.Corp.ParentRID;
            }
        }

        public string RID
        {
            get
            {
                return this.Corp.RID;
            }

        }

        /// <summary>
        /// Left null until assigned, because the constructor does not create it.
        /// </summary>
        public ObservableCollection<CorpTreeViewModel> Nodes { get; set; }

        public string ViewControl { get; set; }

        #endregion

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
