/*
 * Holds the state of a selection window: a selected type as a value and a display name, a list of
 * LogEntity items with a selected index, and a free text Content. Each setter stores the value and
 * raises PropertyChanged with the property name. No member is derived from or linked to another.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinSelectOperateViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        /// <summary>
        /// 选择类型的值
        /// </summary>
        private string _selectTypeValue;
        public string SelectTypeValue
        {
            get { return _selectTypeValue; }
            set
            {
                _selectTypeValue = value;
                OnPropertyChanged("SelectTypeValue");
            }
        }
        /// <summary>
        /// 选择类型的名称
        /// </summary>
        private string _selectTypeName;
        /// <summary>
        /// Kept separately from SelectTypeValue, so setting one does not update the other and the
        /// two can disagree.
        /// </summary>
        public string SelectTypeName
        {
            get { return _selectTypeName; }
            set
            {
                _selectTypeName = value;
                OnPropertyChanged("SelectTypeName");
            }
        }
        /// <summary>
        /// 日志内容
        /// </summary>
        private ObservableCollection<LogEntity> _contentList;
        public ObservableCollection<LogEntity> ContentList
        {
            get { return _contentList; }
            set
            {
                _contentList = value;
                OnPropertyChanged("ContentList");
            }
        }

        /// <summary>
        /// Starts at 0 rather than -1, so it refers to a first entry even while ContentList is null
        /// or empty.
        /// </summary>
        private int _listSelectIndex;
        public int ListSelectIndex
        {
            get { return _listSelectIndex; }
            set
            {
                _listSelectIndex = value;
                OnPropertyChanged("ListSelectIndex");
            }
        }

        private string _content;
        /// <summary>
        /// Not derived from the selected LogEntity; changing ListSelectIndex leaves Content as it
        /// was.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }



        #endregion

        #region INotifyPropertyChanged接口实现
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
