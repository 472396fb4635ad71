// Stand-in for DevExpress: DevExpress.Mvvm.DelegateCommand<T>, a command that runs an action
// with its parameter.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter is string text && typeof(T).IsEnum)
                parameter = Enum.Parse(typeof(T), text);
            _execute(parameter == null ? default(T) : (T)parameter);
        }
    }
}
