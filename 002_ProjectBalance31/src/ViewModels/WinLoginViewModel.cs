/*
 * Holds a single flag, PasswordShowMessage, for a login window. It starts false and its setter
 * raises PropertyChanged on each assignment, so a bound view can show or hide a message from it.
 */
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 指示器
    /// </summary>
    public class WinLoginViewModel : INotifyPropertyChanged
    {
        #region 公共属性
        private bool _passwordShowMessage;
        public bool PasswordShowMessage
        {
            get { return _passwordShowMessage; }
            set
            {
                _passwordShowMessage = value;
                OnPropertyChanged("PasswordShowMessage");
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
