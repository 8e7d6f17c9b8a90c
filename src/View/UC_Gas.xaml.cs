/*
 * Gas entry control that serves as its own data context, so its XAML binds directly to DelCommand,
 * which is created here without arguments.
 */
using MiteBex.Common;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// UC_Gas.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Gas : UserControl
    {
        public UC_Gas()
        {
            InitializeComponent();

            this.DataContext = this;
            DelCommand = new CommandBase();
        }
        public CommandBase DelCommand { get; set; }

        private void GasRadio_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
