/*
 * Holds the state behind a record list page. The start and end moments are each split into a day
 * plus separate hour, minute and second numbers. It also keeps a selected record type, the record
 * collection and the record being edited, client and goods lists with selection indexes, and eight
 * extvalue slots that each pair a list of values with a display string. Each setter stores the
 * value and raises PropertyChanged with the property name, unconditionally. The two commands are
 * plain auto-properties that raise nothing when assigned, while the IsDoing flags beside them
 * notify like the other properties.
 */
using Entity;
using ProjectBalance31.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class Page_RecordViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        #region 日期选择

        /// <summary>
        /// A full DateTime. The hour, minute and second chosen separately live in the three ints
        /// below, and nothing in this class combines them or clears this value's own time part.
        /// </summary>
        private DateTime _dtDayStart;
        public DateTime DtDayStart
        {
            get { return _dtDayStart; }
            set
            {
                _dtDayStart = value;
                OnPropertyChanged("DtDayStart");
            }
        }

        /// <summary>
        /// Stored without range checks, so values outside 0-23 (or 0-59 for minutes and seconds)
        /// are kept as given. If they are later passed to a DateTime constructor, out-of-range
        /// values throw ArgumentOutOfRangeException.
        /// </summary>
        private int _dtHourStart;
        public int DtHourStart
        {
            get { return _dtHourStart; }
            set
            {
                _dtHourStart = value;
                OnPropertyChanged("DtHourStart");
            }
        }

        private int _dtMinuteStart;
        public int DtMinuteStart
        {
            get { return _dtMinuteStart; }
            set
            {
                _dtMinuteStart = value;
                OnPropertyChanged("DtMinuteStart");
            }
        }

        private int _dtSecondStart;
        public int DtSecondStart
        {
            get { return _dtSecondStart; }
            set
            {
                _dtSecondStart = value;
                OnPropertyChanged("DtSecondStart");
            }
        }

        /// <summary>
        /// The end moment mirrors the start: one DateTime plus three ints. Nothing here keeps the
        /// end after the start, so a reversed range is stored without complaint.
        /// </summary>
        private DateTime _dtDayEnd;
        public DateTime DtDayEnd
        {
            get { return _dtDayEnd; }
            set
            {
                _dtDayEnd = value;
                OnPropertyChanged("DtDayEnd");
            }
        }

        private int _dtHourEnd;
        public int DtHourEnd
        {
            get { return _dtHourEnd; }
            set
            {
                _dtHourEnd = value;
                OnPropertyChanged("DtHourEnd");
            }
        }

        private int _dtMinuteEnd;
        public int DtMinuteEnd
        {
            get { return _dtMinuteEnd; }
            set
            {
                _dtMinuteEnd = value;
                OnPropertyChanged("DtMinuteEnd");
            }
        }

        private int _dtSecondEnd;
        public int DtSecondEnd
        {
            get { return _dtSecondEnd; }
            set
            {
                _dtSecondEnd = value;
                OnPropertyChanged("DtSecondEnd");
            }
        }

        /// <summary>
        /// Starts at 0, which as a selected index means the first entry rather than no selection;
        /// -1 is the usual value for no selection.
        /// </summary>
        private int _recordTypeSelectedIndex;
        public int RecordTypeSelectedIndex
        {
            get { return _recordTypeSelectedIndex; }
            set
            {
                _recordTypeSelectedIndex = value;
                OnPropertyChanged("RecordTypeSelectedIndex");
            }
        }
        #endregion

        /// <summary>
        /// 数据表头显示
        /// </summary>
        private DataGridHead_Record _headerSetting;
        /// <summary>
        /// Replacing HeaderSetting raises one notification for the whole object. Whether changes
        /// inside it notify depends on DataGridHead_Record itself, not on this class.
        /// </summary>
        public DataGridHead_Record HeaderSetting
        {
            get { return _headerSetting; }
            set
            {
                _headerSetting = value;
                OnPropertyChanged("HeaderSetting");
            }
        }


        /// <summary>
        /// Null until assigned. Replacing the collection raises LstRecord here, while adding or
        /// removing items on the existing collection raises that collection's own CollectionChanged
        /// instead.
        /// </summary>
        private ObservableCollection<RecordItem> _lstRecord;
        public ObservableCollection<RecordItem> LstRecord
        {
            get { return _lstRecord; }
            set
            {
                _lstRecord = value;
                OnPropertyChanged("LstRecord");
            }
        }

        /// <summary>
        /// Replacing it raises RecordEdit; changes to the object's own members raise nothing from
        /// this class.
        /// </summary>
        private RecordItem _recordEdit;
        public RecordItem RecordEdit
        {
            get { return _recordEdit; }
            set
            {
                _recordEdit = value;
                OnPropertyChanged("RecordEdit");
            }
        }

        /// <summary>
        /// Stored independently of RecordEdit: setting the index does not change RecordEdit, nor
        /// the other way round.
        /// </summary>
        private int _recordSelectedIndex;
        public int RecordSelectedIndex
        {
            get { return _recordSelectedIndex; }
            set
            {
                _recordSelectedIndex = value;
                OnPropertyChanged("RecordSelectedIndex");
            }
        }

        /// <summary>
        /// No member here links ClientList, ClientListSelectedIndex and ParamClientList; each is
        /// set and notified on its own. An index can therefore point past the end of a list that
        /// was replaced with a shorter one.
        /// </summary>
        private ObservableCollection<string> _clientList;
        public ObservableCollection<string> ClientList
        {
            get { return _clientList; }
            set
            {
                _clientList = value;
                OnPropertyChanged("ClientList");
            }
        }

        /// <summary>
        /// Goods follow the same pattern as clients: GoodsList, GoodsListSelectedIndex and
        /// ParamGoodsList are independent of each other.
        /// </summary>
        private ObservableCollection<string> _goodsList;
        public ObservableCollection<string> GoodsList
        {
            get { return _goodsList; }
            set
            {
                _goodsList = value;
                OnPropertyChanged("GoodsList");
            }
        }

        private int _clientListSelectedIndex;
        public int ClientListSelectedIndex
        {
            get { return _clientListSelectedIndex; }
            set
            {
                _clientListSelectedIndex = value;
                OnPropertyChanged("ClientListSelectedIndex");
            }
        }

        private ObservableCollection<string> _paramClientList;
        public ObservableCollection<string> ParamClientList
        {
            get { return _paramClientList; }
            set
            {
                _paramClientList = value;
                OnPropertyChanged("ParamClientList");
            }
        }

        /// <summary>
        /// Starts at 0 like ClientListSelectedIndex, so before any list is assigned it refers to a
        /// first entry that does not exist yet.
        /// </summary>
        private int _goodsListSelectedIndex;
        public int GoodsListSelectedIndex
        {
            get { return _goodsListSelectedIndex; }
            set
            {
                _goodsListSelectedIndex = value;
                OnPropertyChanged("GoodsListSelectedIndex");
            }
        }

        private ObservableCollection<string> _paramGoodsList;
        public ObservableCollection<string> ParamGoodsList
        {
            get { return _paramGoodsList; }
            set
            {
                _paramGoodsList = value;
                OnPropertyChanged("ParamGoodsList");
            }
        }

        /// <summary>
        /// Slot 1 of eight. ParamValue_extvalueN holds a list of strings and ParamShow_extvalueN a
        /// single string. Each member of the pair is notified separately, and no code here keeps
        /// the string among the list's values.
        /// </summary>
        private ObservableCollection<string> _paramValue_extvalue1;
        public ObservableCollection<string> ParamValue_extvalue1
        {
            get { return _paramValue_extvalue1; }
            set
            {
                _paramValue_extvalue1 = value;
                OnPropertyChanged("ParamValue_extvalue1");
            }
        }

        private string _paramShow_extvalue1;
        public string ParamShow_extvalue1
        {
            get { return _paramShow_extvalue1; }
            set
            {
                _paramShow_extvalue1 = value;
                OnPropertyChanged("ParamShow_extvalue1");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue2;
        public ObservableCollection<string> ParamValue_extvalue2
        {
            get { return _paramValue_extvalue2; }
            set
            {
                _paramValue_extvalue2 = value;
                OnPropertyChanged("ParamValue_extvalue2");
            }
        }


        private string _paramShow_extvalue2;

        public string ParamShow_extvalue2
        {
            get { return _paramShow_extvalue2; }
            set
            {
                _paramShow_extvalue2 = value;
                OnPropertyChanged("ParamShow_extvalue2");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue3;

        public ObservableCollection<string> ParamValue_extvalue3
        {
            get { return _paramValue_extvalue3; }
            set
            {
                _paramValue_extvalue3 = value;
                OnPropertyChanged("ParamValue_extvalue3");
            }
        }

        private string _paramShow_extvalue3;

        public string ParamShow_extvalue3
        {
            get { return _paramShow_extvalue3; }
            set
            {
                _paramShow_extvalue3 = value;
                OnPropertyChanged("ParamShow_extvalue3");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue4;

        public ObservableCollection<string> ParamValue_extvalue4
        {
            get { return _paramValue_extvalue4; }
            set
            {
                _paramValue_extvalue4 = value;
                OnPropertyChanged("ParamValue_extvalue4");
            }
        }

        private string _paramShow_extvalue4;

        public string ParamShow_extvalue4
        {
            get { return _paramShow_extvalue4; }
            set
            {
                _paramShow_extvalue4 = value;
                OnPropertyChanged("ParamShow_extvalue4");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue5;

        public ObservableCollection<string> ParamValue_extvalue5
        {
            get { return _paramValue_extvalue5; }
            set
            {
                _paramValue_extvalue5 = value;
                OnPropertyChanged("ParamValue_extvalue5");
            }
        }

        private string _paramShow_extvalue5;

        public string ParamShow_extvalue5
        {
            get { return _paramShow_extvalue5; }
            set
            {
                _paramShow_extvalue5 = value;
                OnPropertyChanged("ParamShow_extvalue5");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue6;

        public ObservableCollection<string> ParamValue_extvalue6
        {
            get { return _paramValue_extvalue6; }
            set
            {
                _paramValue_extvalue6 = value;
                OnPropertyChanged("ParamValue_extvalue6");
            }
        }

        private string _paramShow_extvalue6;

        public string ParamShow_extvalue6
        {
            get { return _paramShow_extvalue6; }
            set
            {
                _paramShow_extvalue6 = value;
                OnPropertyChanged("ParamShow_extvalue6");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue7;

        public ObservableCollection<string> ParamValue_extvalue7
        {
            get { return _paramValue_extvalue7; }
            set
            {
                _paramValue_extvalue7 = value;
                OnPropertyChanged("ParamValue_extvalue7");
            }
        }

        private string _paramShow_extvalue7;

        public string ParamShow_extvalue7
        {
            get { return _paramShow_extvalue7; }
            set
            {
                _paramShow_extvalue7 = value;
                OnPropertyChanged("ParamShow_extvalue7");
            }
        }

        private ObservableCollection<string> _paramValue_extvalue8;

        public ObservableCollection<string> ParamValue_extvalue8
        {
            get { return _paramValue_extvalue8; }
            set
            {
                _paramValue_extvalue8 = value;
                OnPropertyChanged("ParamValue_extvalue8");
            }
        }

        private string _paramShow_extvalue8;

        public string ParamShow_extvalue8
        {
            get { return _paramShow_extvalue8; }
            set
            {
                _paramShow_extvalue8 = value;
                OnPropertyChanged("ParamShow_extvalue8");
            }
        }

        #region 编辑
        /// <summary>
        /// Auto-property with no notification, so a command assigned after a view has bound to
        /// EditCMD is not picked up by that binding.
        /// </summary>
        public RelayCommand EditCMD { get; set; }

        /// <summary>
        /// Starts false. Like the other flags it notifies on every assignment, including setting
        /// true when it is already true.
        /// </summary>
        private bool _isDoingEdit;
        /// <summary>
        /// 标志是否正在进入编辑界面
        /// </summary>
        public bool IsDoingEdit
        {
            get { return _isDoingEdit; }
            set
            {
                _isDoingEdit = value;
                OnPropertyChanged("IsDoingEdit");
            }
        }
        #endregion

        #region 重新上秤
        /// <summary>
        /// Same as EditCMD: assigning it raises no PropertyChanged, so it needs to be set before a
        /// view reads it.
        /// </summary>
        public RelayCommand ChooseCMD { get; set; }

        private bool _isDoingChoose;
        /// <summary>
        /// 标志是否正在进入重新上秤界面
        /// </summary>
        public bool IsDoingChoose
        {
            get { return _isDoingChoose; }
            set
            {
                _isDoingChoose = value;
                OnPropertyChanged("IsDoingChoose");
            }
        }

        #endregion


        #endregion

        #region INotifyPropertyChanged接口实现
        /// <summary>
        /// Sender is this instance and the name is passed through unchanged, so a mistyped literal
        /// in a setter notifies a name no binding listens to.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
