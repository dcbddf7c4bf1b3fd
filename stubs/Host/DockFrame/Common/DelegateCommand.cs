// Stand-in for the host application's dock frame API: a command that runs an action; see README.
using System;
using System.Windows.Input;

namespace LanlaZa.DentalDesktop.DockFrame.API.Common
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
