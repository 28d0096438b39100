/*
 * Holds ten bool flags as bindable properties, each raising PropertyChanged with its own name when
 * assigned, in the same field-plus-notifying-setter pattern as DataGridHead_Record. There is no
 * constructor, so every flag starts false and stays false until a caller sets it.
 */
using System.ComponentModel;

namespace ProjectBalance31.Models
{
    public class PermissionSets: INotifyPropertyChanged
    {
        /// <summary>
        /// Each field should be changed only through its property so the change is announced. A
        /// direct write skips the notification.
        /// </summary>
        bool _enable_Modify_SyncMeterage;
        bool _enable_Modify_SyncLocal;
        bool _enable_Modify_SyncRun;
        bool _enable_Modify_DataGridHeader;
        bool _enable_Operate_PayAccount;
        bool _enable_Modify_PrintDesigner;
        bool _enable_RecordAndChartsSelect;
        bool _enable_Modify_Record;
        bool _enable_UploadFwFile;
        bool _enable_AccountManage;

        /// <summary>
        /// Setters store the value before notifying and do not compare it with the old one, so
        /// reassigning the same flag still raises the event. Each literal must match its property
        /// name for listeners to react.
        /// </summary>
        public bool Enable_Modify_SyncMeterage { get { return _enable_Modify_SyncMeterage; } set { _enable_Modify_SyncMeterage = value; OnPropertyChanged("Enable_Modify_SyncMeterage"); } }
        public bool Enable_Modify_SyncLocal { get { return _enable_Modify_SyncLocal; } set { _enable_Modify_SyncLocal = value; OnPropertyChanged("Enable_Modify_SyncLocal"); } }
        public bool Enable_Modify_SyncRun { get { return _enable_Modify_SyncRun; } set { _enable_Modify_SyncRun = value; OnPropertyChanged("Enable_Modify_SyncRun"); } }
        public bool Enable_Modify_DataGridHeader { get { return _enable_Modify_DataGridHeader; } set { _enable_Modify_DataGridHeader = value; OnPropertyChanged("Enable_Modify_DataGridHeader"); } }
        public bool Enable_Operate_PayAccount { get { return _enable_Operate_PayAccount; } set { _enable_Operate_PayAccount = value; OnPropertyChanged("Enable_Operate_PayAccount"); } }
        public bool Enable_Modify_PrintDesigner { get { return _enable_Modify_PrintDesigner; } set { _enable_Modify_PrintDesigner = value; OnPropertyChanged("Enable_Modify_PrintDesigner"); } }
        public bool Enable_RecordAndChartsSelect { get { return _enable_RecordAndChartsSelect; } set { _enable_RecordAndChartsSelect = value; OnPropertyChanged("Enable_RecordAndChartsSelect"); } }
        public bool Enable_Modify_Record { get { return _enable_Modify_Record; } set { _enable_Modify_Record = value; OnPropertyChanged("Enable_Modify_Record"); } }
        public bool Enable_UploadFwFile { get { return _enable_UploadFwFile; } set { _enable_UploadFwFile = value; OnPropertyChanged("Enable_UploadFwFile"); } }
        public bool Enable_AccountManage { get { return _enable_AccountManage; } set { _enable_AccountManage = value; OnPropertyChanged("Enable_AccountManage"); } }


        /// <summary>
        /// Does nothing when no handler is subscribed. Otherwise handlers run synchronously inside
        /// the setter that called it, with this instance as sender.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
