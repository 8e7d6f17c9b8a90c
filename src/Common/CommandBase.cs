/*
 * The command that views bind their buttons and key gestures to: it can always execute, and
 * Execute hands the command parameter on to whoever subscribed to DoExecute.
 */
using System;
using System.Windows.Input;

namespace MiteBex.Common
{
    /// <summary>
    /// 命令基类
    /// </summary>
    public class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// 执行命令
        /// </summary>
        public event Action<object> DoExecute;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            DoExecute?.Invoke(parameter);
        }
    }
}
