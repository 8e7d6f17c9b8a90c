/*
 * Code-behind and view model for the borderless restart prompt. The window sets its own
 * DataContext so the XAML buttons bind to RestartCMD and RestartLateCMD. Restarting has a hidden
 * command shell wait the given delay and then start MiteBex.exe from the application folder, and
 * shuts this process down; the later option only closes the window passed as the command parameter.
 */
using MiteBex.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteBex
{
    /// <summary>
    /// MessageView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageView : Window
    {
        public MessageView()
        {
            InitializeComponent();

            this.DataContext = new MessageViewModel();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With WindowStyle None there is no title bar, so dragging the border is the only way
            // to move the window; DragMove needs the left button held, which this handler's event
            // ensures.
            DragMove();
        }
    }

    /// <summary>
    /// 提示框viewmodel
    /// </summary>
    public class MessageViewModel:NotifyBase
    {
        public CommandBase RestartCMD { get; set; } = new CommandBase();
        public CommandBase RestartLateCMD { get; set; } = new CommandBase();


        public MessageViewModel()
        {
            RestartCMD.DoExecute += RestartCMD_DoExecute;
            RestartLateCMD.DoExecute += RestartLateCMD_DoExecute;
        }

        private void RestartLateCMD_DoExecute(object obj)
        {
            // The XAML passes the window itself through ElementName=MsgView; any other parameter
            // makes the cast yield null.
            Window window = obj as Window;

            window.Close();
        }

        private void RestartCMD_DoExecute(object obj)
        {
            DelayRun(5000);
        }

        /// <summary>
        /// 代理重启程序
        /// </summary>
        /// <param name="time"></param>
        public static void DelayRun(int time)
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "MiteBex.exe";

            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
            info.FileName = "CMD.exe";
            // The shell waits time milliseconds, in whole seconds, so that this instance has exited
            // before the new one starts. The path is wrapped in quotes so that a base directory
            // containing spaces still resolves to one argument.
            info.Arguments = "/c timeout /t " + time / 1000 + " /nobreak >nul & \"" + path + "\"";
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            System.Diagnostics.Process.Start(info);
            // The shell is launched before Shutdown is requested, and starts the replacement once
            // the delay has passed.
            Application.Current.Shutdown();//要在这个地方关闭程序
        }
    }
}
