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
            int vision = 0;
            int.TryParse(textBox.Text, out vision);
            if (vision < 0)
            {
                vision = 0;
            }
            else if (vision > 100)
            {
                vision = 100;
            }
            
            firstViewModel.RaidoChange(textBox.Name, vision);
        }

        private void N2Radio_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int vision = 0;
            int.TryParse(textBox.Text, out vision);
            firstViewModel.RaidoChange(textBox.Name, vision);
        }

        private void CF4Radio_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            int vision = 0;
            int.TryParse(textBox.Text, out vision);
            firstViewModel.RaidoChange(textBox.Name, vision);
        }
    }
}
