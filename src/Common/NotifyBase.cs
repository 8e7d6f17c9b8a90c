/*
 * Base of every view model: announces a changed property by name through PropertyChanged, so that
 * WPF bindings re-read it.
 */
using System.ComponentModel;

namespace MiteBex.Common
{
    /// <summary>
    /// 属性通知基类
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性变化
        /// </summary>
        /// <param name="propName">属性名</param>
        public void DoNotify(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
