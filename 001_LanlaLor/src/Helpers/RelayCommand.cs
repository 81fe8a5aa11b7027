using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.Helpers
{
    /// <summary>
    /// Command over an async delegate; a null canExecute means always. Exceptions of the delegate
    /// are logged, so an async-void Execute never brings down the UI thread.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private readonly Func<bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null) : this(_ => execute(), canExecute)
        {
        }

        public RelayCommand(Func<object, Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public async void Execute(object parameter)
        {
            try
            {
                await _execute(parameter);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
