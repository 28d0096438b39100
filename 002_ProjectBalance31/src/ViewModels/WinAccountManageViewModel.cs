/*
 * Holds a toolbar menu with its selected index and a close command with a flag, for binding. Only
 * ToolBarMenuSelectedIndex raises PropertyChanged. ToolBarMenu, CloseCMD and IsDoingClose are
 * plain auto-properties, so assigning them after binding does not refresh a view.
 */
using Entity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinAccountManageViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        public ObservableCollection<ToolbarItem> ToolBarMenu { get; set; }


        private int _toolBarMenuSelectedIndex;
        public int ToolBarMenuSelectedIndex
        {
            get { return _toolBarMenuSelectedIndex; }
            set
            {
                _toolBarMenuSelectedIndex = value;
                OnPropertyChanged("ToolBarMenuSelectedIndex");
            }
        }


        #region 关闭命令
        public RelayCommand CloseCMD { get; set; }
        /// <summary>
        /// Unlike the IsDoing flags in the other view models, this one raises no notification when
        /// changed.
        /// </summary>
        public bool IsDoingClose { get; set; }
        #endregion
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
