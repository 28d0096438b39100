/*
 * Holds one node of a tree that mixes companies and devices. A node is a device when Device is
 * set, and otherwise it reads from Corp. Name, Icon, ParentRID, RID and Remark all branch on that
 * test, so at least one object must be set before they are read. Checked and IsExpand notify bound
 * views. IsBind drives the extra TooltipBind text, and Nodes holds the children.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Entity;

namespace ProjectBalance31.ViewModels
{
    public class DeviceTreeViewModel : INotifyPropertyChanged
    {
        public DeviceTreeViewModel()
        {
            // Starts unchecked (false), not null.
            this.Checked = false;
        }

        #region Property

        private bool? _Checked;
        private bool _IsExpand;

        public string Name
        {
            get
            {
                if (this.IsDeviceType)
                {
                    // With Device_Info "X" and RID "d3", a device node shows "X--[d3]". The
                    // company branch formats CorpNameCn the same way.
                    return string.Format("{0}--[{1}]", this.Device.Device_Info, this.Device.RID);
                }
                return string.Format("{0}--[{1}]", this.Corp.CorpNameCn, this.Corp.RID);
            }
        }

        public string Icon
        {
            get
            {
                // Uses the first path-data string for companies and the second for devices.
                return !IsDeviceType ? @"M10,16v-1L3.01,15L3,19c0,1.11 0.89,2 2,2h14c1.11,0 2,-0.89 2,-2v-4h-7v1h-4zM20,7h-4.01L15.99,5l-2,-2h-4l-2,2v2L4,7c-1.1,0 -2,0.9 -2,2v3c0,1.11 0.89,2 2,2h6v-2h4v2h6c1.1,0 2,-0.9 2,-2L22,9c0,-1.1 -0.9,-2 -2,-2zM14,7h-4L10,5h4v2z" : @"M22,9L22,7h-2L20,5c0,-1.1 -0.9,-2 -2,-2L4,3c-1.1,0 -2,0.9 -2,2v14c0,1.1 0.9,2 2,2h14c1.1,0 2,-0.9 2,-2v-2h2v-2h-2v-2h2v-2h-2L20,9h2zM18,19L4,19L4,5h14v14zM6,13h5v4L6,17zM12,7h4v3h-4zM6,7h5v5L6,12zM12,11h4v6h-4z";
            }
        }

        public string TooltipBind
        {
            get
            {
                // Returns a fixed label when IsBind is true and an empty string otherwise, never
                // null.
                return IsBind ? "(已绑定账号)" : "";
            }
        }

        public bool IsDeviceType
        {
            get
            {
                // Only Device is tested, so a node with both objects set behaves as a device.
                return (this.Device != null);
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
        /// A plain auto-property with no change notification, so setting it after binding does not
        /// by itself refresh TooltipBind.
        /// </summary>
        public bool IsBind { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        public CorpItem Corp { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public DeviceItemWithCorpInfo Device { get; set; }

        public string ParentRID
        {
            get 
            {
                // A device links to its company through CorpRID, and a company links to its parent
                // company through ParentRID.
                if (this.IsDeviceType)
                    return this.Device.CorpRID;
                return this.Corp.ParentRID;
            }
        }

        public string RID
        {
            get
            {
                if (IsDeviceType)
                    return this.Device.RID;
                return this.Corp.RID;
            }

        }

        public string Remark
        {
            get
            {
                if (IsDeviceType)
                    return this.Device.Remark;
                return this.Corp.Remark;
            }
        }

        /// <summary>
        /// Null until a caller assigns a collection.
        /// </summary>
        public ObservableCollection<DeviceTreeViewModel> Nodes { get; set; }

        public string ViewControl { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Skips raising the event when there are no subscribers.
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
