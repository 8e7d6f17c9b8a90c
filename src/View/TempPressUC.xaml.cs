/*
 * One temperature and pressure row that binds to itself. Its own model follows the units held in
 * the shared UnitModelView, first through an explicit call with the current units and then through
 * the shared object's change events.
 */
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
            // The row starts in the shared units, so what it shows is what Cal2 reads.
            TempUcModelView.TempUnitChange(UnitModelView.TempUnit);
            TempUcModelView.PressUnitChange(UnitModelView.PressUnit);
            // The shared object keeps these handlers, so every later unit switch reaches each row
            // created so far, including rows that are no longer on screen.
            UnitModelView.TempUnitChange += TempUcModelView.TempUnitChange;
            UnitModelView.PressUnitChange += TempUcModelView.PressUnitChange;
        }
        public CommandBase DelCommand { get; set; }
        public CommandBase KeyEnterEvent { get; set;}
    }
}
