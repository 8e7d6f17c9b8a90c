/*
 * Single shared instance of a user control: the constructor is private, and GetFirstView creates
 * the view on first call and returns that same object afterwards. The constructor passes the
 * PressPanel and calBtn controls to a new FirstViewModel and uses it as the data context. The
 * three text-change handlers parse their box's text as an integer percent and pass it, together
 * with the box name, to RaidoChange.
 */
using MiteBex.ModelView;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// FirstView.xaml 的交互逻辑
    /// </summary>
    public partial class FirstView : UserControl
    {
        /// <summary>
        /// Holds the single instance; set only by GetFirstView.
        /// </summary>
        public static FirstView firstView = null;
        private MiteBex.ModelView.FirstViewModel firstViewModel;
        private FirstView()
        {
            InitializeComponent();
            firstViewModel = new ModelView.FirstViewModel(this.PressPanel, this.calBtn);
            this.DataContext = firstViewModel;
        }
        public static FirstView GetFirstView()
        {
            if (firstView == null)
            {
                firstView = new FirstView();
            }
            return firstView;
        }

        private void SF6Radio_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int percent = 0;
            // Text that is not a whole number parses as 0.
            int.TryParse(textBox.Text, out percent);
            // Only the SF6 box is clamped to 0..100: for example "150" becomes 100 and "-5"
            // becomes 0. The N2 and CF4 handlers pass the parsed value unchanged.
            if (percent < 0)
            {
                percent = 0;
            }
            else if (percent > 100)
            {
                percent = 100;
            }
            
            firstViewModel.RaidoChange(textBox.Name, percent);
        }

        private void N2Radio_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int percent = 0;
            int.TryParse(textBox.Text, out percent);
            firstViewModel.RaidoChange(textBox.Name, percent);
        }

        private void CF4Radio_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int percent = 0;
            int.TryParse(textBox.Text, out percent);
            firstViewModel.RaidoChange(textBox.Name, percent);
        }
    }
}
