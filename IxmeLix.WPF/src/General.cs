using System;
using System.Windows.Input;

namespace IxmeLix.WPF.Classes.General
{
    /// <summary>A command that runs an action; it can always execute.</summary>
    public class clsCommand : ICommand
    {
        private readonly Action m_Action;

        public clsCommand(Action action)
        {
            m_Action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_Action();
        }
    }

    /// <summary>What a search box hands to the searchable view model it serves.</summary>
    public class clsSearchHelper : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
