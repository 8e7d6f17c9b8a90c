/*
 * Keeps a single instance of the second view, whose view model receives the view's two calculate
 * buttons. GetSencondView creates it on the first call and returns the same control after that, so
 * its view model and state persist between uses.
 */
using MiteBex.ModelView;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// SencondView.xaml 的交互逻辑
    /// </summary>
    public partial class SencondView : UserControl
    {
        private SencondView()
        {
            InitializeComponent();
            DataContext = new SencondViewModel(CalBtn, CalBtn1);
        }

        public static SencondView sencondView;
        public static SencondView GetSencondView()
        {
            if (sencondView == null)
            {
                sencondView = new SencondView();
            }
            return sencondView;
        }

    }
}
