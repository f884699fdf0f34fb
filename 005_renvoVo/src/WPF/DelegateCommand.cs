using System;
using System.Windows.Input;

namespace renvoVo.WPF
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> mExecute__;
        private readonly Predicate<object> mCanExecute__;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            mExecute__ = execute;
            mCanExecute__ = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return mCanExecute__ == null || mCanExecute__(parameter);
        }

        public void Execute(object parameter)
        {
            mExecute__(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
