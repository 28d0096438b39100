using System;
using System.Windows.Input;

namespace ProjectBalance31.ViewModels
{
    /// <summary>
    /// 命令：执行委托与可执行判断委托。CanExecute is asked again whenever WPF requeries commands,
    /// so the IsDoing flags read by canExecute take effect without an explicit notification.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
