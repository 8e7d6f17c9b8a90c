/*
 * Extended gas entry control that binds to itself and exposes a DelCommand created without
 * arguments for its XAML.
 */
using MiteBex.Common;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// UC_GasEx.xaml 的交互逻辑
    /// </summary>
    public partial class UC_GasEx : UserControl
    {
        public UC_GasEx()
        {
            InitializeComponent();
            this.DataContext = this;
            DelCommand = new CommandBase();
        }
        public CommandBase DelCommand { get; set; }
    }
}
