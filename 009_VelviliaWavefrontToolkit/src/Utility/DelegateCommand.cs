/*
 * An ICommand that runs the action it is given: view models create it with an object initializer,
 * new DelegateCommand { CommandAction = x => ... }. It can always execute.
 */
using System;
using System.Windows.Input;

namespace Velvilia.WavefrontToolkit.Utility
{
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// The action run by Execute, with the command parameter.
        /// </summary>
        public Action<object> CommandAction { get; set; }

        /// <summary>
        /// Never raised: the command can always execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CommandAction?.Invoke(parameter);
        }
    }
}
