using MiteBex.Common;
using System.Windows.Controls;

namespace MiteBex.View
{
    /// <summary>
    /// TempPressUC.xaml 的交互逻辑
    /// </summary>
    public partial class TempPressUC : UserControl
    {
        public TempUcModelView TempUcModelView { get; set; } = new TempUcModelView();
        public UnitModelView UnitModelView { get; set; } = UnitModelView.GetTempUnitModelView();
        
        public TempPressUC()
        {
            InitializeComponent();
            DataContext = this;
            DelCommand = new CommandBase();
            KeyEnterEvent = new CommandBase { };
            UnitModelView.TempUnitChange += TempUcModelView.TempUnitChange;
            UnitModelView.PressUnitChange += TempUcModelView.PressUnitChange;
        }
        public CommandBase DelCommand { get; set; }
        public CommandBase KeyEnterEvent { get; set;}
    }
}
