/*
 * Message panel whose visibility follows the IsShow dependency property: true shows the control,
 * false collapses it, and the panel's button sets it to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// ShowMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class ShowMessageView : UserControl
    {
        public ShowMessageView()
        {
            InitializeComponent();
        }

        //定义一个属性
        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set
            {
                SetValue(IsShowProperty, value);
            }
        }

        //定义依赖属性
        private static readonly DependencyProperty IsShowProperty =
            DependencyProperty.Register("IsShow", typeof(bool), typeof(ShowMessageView),
            new PropertyMetadata(false, (obj, args) =>
            {
                if (args.NewValue is bool isShow)
                {
                    //设置到自己属性绑定的值
                    try
                    {
                        // Any exception raised while applying the visibility is written to the
                        // console and shown in a message box instead of being thrown further.
                        var my = obj as ShowMessageView;
                        my.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        MessageBox.Show(e.Message);
                    }
                }
            }));

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IsShow = false;
        }
    }
}
