/*
 * NotifyBase supplies the PropertyChanged event that entity setters raise by name; RespnsBase<T>
 * and RespnsSyncLocalItems<T> are reply envelopes with a success flag, a message and a typed Data.
 */
using System.ComponentModel;

namespace Entity
{
    /// <summary>
    /// 绑定中被就地修改的实体的基类
    /// </summary>
    public abstract class NotifyBase : INotifyPropertyChanged
    {
        protected void OnPropertyChanged(string info)
        {
            // With no subscriber the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 服务端应答
    /// </summary>
    public class RespnsBase<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }

    /// <summary>
    /// 本机参数分页查询的应答
    /// </summary>
    public class RespnsSyncLocalItems<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
