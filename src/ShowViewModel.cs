/*
 * Bindable state for a message dialog: ShowMessage sets IsShowDialog to true and, when given text,
 * replaces ShowMess, with each change announced by name through DoNotify so that a bound view can
 * react.
 */
using MiteBex.Common;
using System.Timers;
using System.Windows;

namespace MiteBex
{
    public class ShowViewModel : NotifyBase
    {
        bool isShowDialog;
        public bool IsShowDialog
        {
            get => isShowDialog;
            set
            {
                isShowDialog = value;
                DoNotify("IsShowDialog");
            }
        }

        string showMess;
        public string ShowMess
        {
            get => showMess;
            set
            {
                showMess = value;
                DoNotify("ShowMess");
            }
        }

       

        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageTimeout"></param>
        /// <param name="title"></param>
        public void ShowMessage(string message, int messageTimeout = 0, string title = "请知悉")
        {
            IsShowDialog = true;

            // A null or whitespace message leaves the previous text in place, so the dialog
            // reopens showing the last message.
            if (!string.IsNullOrWhiteSpace(message))
            {
                ShowMess = message;
            }          
        }
       
    }
}
