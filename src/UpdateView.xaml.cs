/*
 * Code-behind of the update window: sets a new UpdateViewModel as the data context and handles
 * dragging by the border and the close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteBex
{
    /// <summary>
    /// UpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateView : Window
    {
        public UpdateView()
        {
            InitializeComponent();
            this.DataContext = new UpdateViewModel();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Must be called while the left button is down, which this handler's event ensures.
            this.DragMove();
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
    }
}
