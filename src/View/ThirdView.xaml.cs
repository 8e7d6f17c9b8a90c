/*
 * Keeps a single instance of the third view with a ThirdViewModel as its data context.
 * GetThirdView builds it on the first call and returns that same control on every later call.
 */
using MiteBex.ModelView;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// ThirdView.xaml 的交互逻辑
    /// </summary>
    public partial class ThirdView : UserControl
    {
        private ThirdView()
        {
            InitializeComponent();

            DataContext = new ThirdViewModel();
        }

        public static ThirdView thirdView;
        public static ThirdView GetThirdView()
        {
            if (thirdView == null)
            {
                thirdView= new ThirdView();
            }
            return thirdView;
        }
    }
}
