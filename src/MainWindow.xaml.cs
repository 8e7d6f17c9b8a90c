/*
 * Code-behind of the main window: sets a new MainModelView as the data context and handles the
 * window's own minimize, maximize/restore and close buttons and dragging by the border.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteBex
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new ModelView.MainModelView();
        }

        /// <summary>
        /// 窗口的最小化事件
        /// </summary>
        /// <param name="sender">事件触发的控件</param>
        /// <param name="e">传递的事件平对象</param>
        private void Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 窗口的放大缩小事件
        /// </summary>
        /// <param name="sender">事件触发的控件</param>
        /// <param name="e">传递的事件平对象</param>
        private void Max_Min_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between the states: Normal becomes Maximized, and any other state (Maximized
            // or Minimized) becomes Normal.
            if (this.WindowState == WindowState.Normal)
                this.WindowState = WindowState.Maximized;
            else
                this.WindowState = WindowState.Normal;
        }
        /// <summary>
        /// 窗口的关闭事件
        /// </summary>
        /// <param name="sender">事件触发的控件</param>
        /// <param name="e">传递的事件平对象</param>
        private void Win_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse and must be called while the left button is
            // down, which this handler's event ensures.
            this.DragMove();
        }
    }
}
