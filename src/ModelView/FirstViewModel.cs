/*
 * A gas conversion page for SF6, N2 and CF4 mixtures. It keeps the mix percentages at 100 in total
 * and holds a list of temperature/pressure rows. Cal2 takes the one row whose pressure the user
 * edited and turns it into a 20 °C equivalent pressure, split by gas fraction. It then recomputes
 * the pressure of every other row at that row's own temperature. The constructor must get a
 * StackPanel that already has a child, because rows and gas controls are always inserted before
 * its last child. PressChange keeps exactly one row marked as the pressure source. Enter in any
 * row triggers a full recalculation.
 */
using MiteBex.Common;
using MiteBex.View;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.ModelView
{
    public class FirstViewModel : NotifyBase
    {
        //捕获下当前页面
        public object tempStackPanel;

        //捕获下转换按钮，来获取光标
        public Button btn;

        //绝压
        private string isAbsolute = "0";
        private bool IsAb = true;

        //密度tip
        private string tip = "由密度计算压力";

        public CommandBase AddCommand
        {
            get; set;
        }

        public CommandBase CalCommand
        {
            get; set;
        }

        public CommandBase ClrCommand { get; set; }
        public CommandBase AddTempCommand { get; set; } //新增温度命令

        //绝压与表压
        public string IsAbsolute
        {
            get
            {
                return isAbsolute;
            }
            set
            {
                isAbsolute = value;
                // IsAb is true only for the exact string "0"; Cal2 then skips the 0.1 offset that
                // converts between gauge and absolute.
                IsAb = value == "0"?true:false;
                DoNotify("IsAbsolute");
            }
        }

        //密度tip
        public string Tip
        {
            get
            {
                return tip;
            }
            set
            {
                tip = value;
                DoNotify("Tip");
            }
        }

        private string errorMsg;
        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
            set
            {
                errorMsg = value;
                DoNotify("ErrorMsg");
            }
        }

        /// <summary>
        /// The defaults SF6 100, N2 0 and CF4 0 already add up to 100, which RaidoChange keeps
        /// true.
        /// </summary>
        private int sf6Radio=100;
        public int SF6Radio
        {
            get
            {
                return sf6Radio;
            }
            set
            {
                sf6Radio = value;
                DoNotify("SF6Radio");
            }
        }

        private int n2Radio;
        public int N2Radio
        {
            get
            {
                return n2Radio;
            }
            set
            {
                n2Radio = value;
                DoNotify("N2Radio");
            }
        }

        private int cf4Radio = 0;
        public int CF4Radio
        {
            get
            {
                return cf4Radio;
            }
            set
            {
                cf4Radio = value;
                DoNotify("CF4Radio");
            }
        }

        /// <summary>
        /// Sets one gas percentage and adjusts the others so the three still sum to 100; SF6 is
        /// pushed down only when the new value plus SF6 would go past 100. Example: SF6=70 and N2
        /// is set to 40, so 110&gt;100 and SF6 becomes 60, CF4 0; if N2 is set to 20 instead, CF4
        /// becomes 100-70-20=10. Unknown gas names change nothing.
        /// </summary>
        public void RaidoChange(string gasType,int value)
        {
            switch (gasType)
            {
                case "SF6Radio":
                    // Setting SF6 always resets CF4 to 0 and gives the remainder to N2, e.g.
                    // SF6=80 gives N2=20.
                    SF6Radio = value;
                    N2Radio=100-value;
                    CF4Radio = 0;
                    break;
                case "N2Radio":
                    N2Radio = value;
                    if (value+SF6Radio>100) //N+S>100
                    {
                        SF6Radio = 100-value;
                        CF4Radio = 0;
                    }else
                    {
                        CF4Radio = 100 - SF6Radio - value;
                    }
                    break;
                case "CF4Radio":
                    CF4Radio = value;
                    if (value+SF6Radio>100)//C+S>100
                    {
                        SF6Radio = 100 - value;
                        N2Radio = 0;
                    }else
                    {
                        N2Radio = 100 - SF6Radio - value;
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Rows in the order they were added; AddTempCommand_DoExecute copies the unit of the first
        /// entry, and Cal2 uses the first entry that has PressIsChange set.
        /// </summary>
        private List<TempPressUC> TempPressUCList = new List<TempPressUC>();

        private Dictionary<string, int> gasDic = new Dictionary<string, int>();

        //传变选择
        private string transType = "0";
        public string TransType
        {
            get { return transType; }
            set { transType = value;DoNotify("TransType"); }
        }

        //露点测试
        private string test = "0";
        public string Test
        {
            get { return test; }
            set { test = value; DoNotify("Test"); }
        }

        //自定义lp1的名称
        private string lpName = "液化点";
        public string LPName
        {
            get { return lpName; }
            set { lpName = value; DoNotify("LPName"); }
        }

        private string condensationValue;

        public string CondensationValue
        {
            get { return condensationValue; }
            set { condensationValue = value; DoNotify("CondensationValue"); }
        }

        //捕获压力单位，自动切换计算出来压力的单位
        private string pressUnit = "2";
        public string PressUnit
        {
            get { return pressUnit; }
            set { pressUnit = value;DoNotify("PressUnit"); }
        }

        /// <summary>
        /// 液化温度
        /// </summary>
        private string conTemp = "-37.03";

        public string ConTemp
        {
            get { return conTemp; }
            set { conTemp = value; DoNotify("ConTemp"); }
        }
        //是否展示冷凝
        private Visibility conVisibi = Visibility.Visible;
        public Visibility ConVisibi
        {
            get
            {
                return conVisibi;
            }
            set
            {
                conVisibi = value;
                DoNotify("ConVisibi");
            }
        }


        //构造函数
        public FirstViewModel(object tempstackPanel,Button btn)
        {
            // Each command is wired here; the StackPanel reaches the handlers as the command
            // parameter.
            AddCommand = new CommandBase();
            AddCommand.DoExecute += AddCommand_DoExecute;

            CalCommand = new CommandBase();
            CalCommand.DoExecute += CalCommand_DoExecute;

            ClrCommand = new CommandBase();
            ClrCommand.DoExecute += ClrCommand_DoExecute;

            AddTempCommand = new CommandBase();
            AddTempCommand.DoExecute += AddTempCommand_DoExecute;

            this.tempStackPanel = tempstackPanel;
            this.btn = btn;
           
            // Runs last so that both fields are set before the starting rows are created.
            FirstAddTempCommand_DoExecute(tempstackPanel);//加载两个温度
        }


        //初始加载两个温度
        private void FirstAddTempCommand_DoExecute(object obj)
        {
            // The cast gives null if the object is not a StackPanel, and the Insert at Count-1
            // needs at least one existing child; the rows land before it.
            var stackPanel = obj as StackPanel;

            var tempPressUc = new TempPressUC();
            //注册删除事件
            tempPressUc.DelCommand.DoExecute += DelTempCommand_DoExecute;
        
            //回车事件
            tempPressUc.KeyEnterEvent.DoExecute += KeyEnterEvent_DoExecute;
            // A row's PressChangeEvent reports that its pressure was edited, so that row becomes
            // the only source that Cal2 converts from.
            tempPressUc.TempUcModelView.PressChangeEvent += PressChange;
            stackPanel.Children.Insert(stackPanel.Children.Count-1, tempPressUc);
            TempPressUCList.Add(tempPressUc);
            // CalPress is not set here, unlike in AddTempCommand_DoExecute, so these two rows
            // start with whatever CalPress the row view model holds until Cal2 assigns it.
            tempPressUc.TempUcModelView.Press = "0.5";

            var tempPressUc1 = new TempPressUC();

            //注册删除事件
            tempPressUc1.DelCommand.DoExecute += DelTempCommand_DoExecute;
          
            //回车事件
            tempPressUc1.KeyEnterEvent.DoExecute += KeyEnterEvent_DoExecute;

            tempPressUc1.TempUcModelView.PressChangeEvent += PressChange;

            stackPanel.Children.Insert(stackPanel.Children.Count - 1, tempPressUc1);
            TempPressUCList.Add(tempPressUc1);
            tempPressUc1.TempUcModelView.Press = "0.5782"; //以bar为单位
            tempPressUc1.TempUcModelView.Temp = "60";//第二个温度默认60

            // The first row is marked as the source and PressChange clears the flag on the second
            // one, so the first Enter recomputes row two at 60 °C from row one.
            tempPressUc.TempUcModelView.PressIsChange = true;
            PressChange(tempPressUc.TempUcModelView);
        }

        //添加温度命令
        private void AddTempCommand_DoExecute(object obj)
        {
            // A new row matches the unit of the first existing row, and its starting pressure is
            // 0.5 in the base unit shown in that unit.
            var stackPanel = obj as StackPanel;    
            var tempPressUc = new TempPressUC();
            //注册删除事件
            tempPressUc.DelCommand.DoExecute += DelTempCommand_DoExecute;
            //回车事件
            tempPressUc.KeyEnterEvent.DoExecute += KeyEnterEvent_DoExecute;

            tempPressUc.TempUcModelView.PressChangeEvent += PressChange;

            stackPanel.Children.Insert(stackPanel.Children.Count-1,tempPressUc);
            //新增数据与其他的保持一致
            int beishu = 1;
            // The loop breaks after the first row, so only that row's unit is read. With no rows,
            // PressUnit keeps its last value and the factor stays 1.
            foreach (var temp in TempPressUCList)
            {
                switch (temp.TempUcModelView.PressUnit)
                {
                    // "0" scales by 1,000,000 and "1" by 10; the CF4 methods turn pressures into
                    // pascals by multiplying by 1,000,000, so the base unit is MPa, and 0.5 shows
                    // as 500000 or 5.
                    case "0": beishu = 1000000; break;
                    case "1": beishu = 10; break;
                    default: break;
                }
                PressUnit = temp.TempUcModelView.PressUnit;
                break;
            }
            TempPressUCList.Add(tempPressUc);
            tempPressUc.TempUcModelView.PressUnit = PressUnit;
            // CalPress is the value Cal2 calculates with; Press is only the displayed string, so
            // both are set to keep them consistent.
            tempPressUc.TempUcModelView.CalPress = 0.5;
            tempPressUc.TempUcModelView.Press = (0.5*beishu).ToString();
        }
        //回车触发计算
        private void KeyEnterEvent_DoExecute(object obj)
        {
            TextBox txt = obj as TextBox;
            // Moving focus away lets a text box whose binding updates on lost focus push the typed
            // value before Cal2 reads it; focus then goes back to the text box.
            btn.Focus();
            CalCommand_DoExecute(null);
            txt.Focus();
        }

        //压力被改变后,其他温度的修改都不会再影响压力了
        private void PressChange(TempUcModelView tempUcModelView)
        {
            // The row that raised the event keeps its flag and every other row loses it, so Cal2
            // has at most this one source, unless another row was flagged without the event.
            foreach (var temp in TempPressUCList)
            {
                if (temp.TempUcModelView != tempUcModelView)
                {
                    temp.TempUcModelView.PressIsChange = false;
                }
            }
        }

        //清零命令
        private void ClrCommand_DoExecute(object obj)
        {
            //清除错误信息
            ErrorMsg = "";
            var stackPanel = obj as StackPanel;
            // The loop runs backwards so that removing a child does not shift the indexes still to
            // be visited; children that are not UC_Gas are skipped.
            for (int i= stackPanel.Children.Count-1;i>=0;i--)
            {
                try
                {
                    var uc = stackPanel.Children[i] as UC_Gas;
                    if (uc!=null)
                    {
                        DelCommand_DoExecute(uc);
                    }
                }
                catch { }
            }
            // After clearing, one empty gas control is added back, so the panel never ends up with
            // no gas entry.
            AddCommand_DoExecute(stackPanel);
        }

        //计算命令
        private void CalCommand_DoExecute(object obj)
        {
            //清除错误信息
            ErrorMsg = "";         
            // Enter and the calculate button both go through here, so earlier error text is always
            // cleared first.
            Cal2();
        }
        //智能计算代码
        private void Cal2()
        {
            // Two passes: the first turns the source row's pressure into the 20 °C sum p20p, and
            // the second turns p20p back into a pressure at every other row's temperature. If no
            // row is flagged, p20p stays 0.
            double temp = 0;
            double p20p = 0;
            foreach (var item in TempPressUCList)
            {
                // Rows whose temperature does not parse are skipped in both passes; such a source
                // row is passed over and the next flagged row would be used.
                if (!double.TryParse(item.TempUcModelView.Temp, out temp))
                {
                    continue;
                }

                //转化为摄氏度
                switch (item.TempUcModelView.TempUnit)
                {
                    // Fahrenheit: (212-32)*5/9=100 °C. Kelvin: 300-273.15=26.85 °C. Any other unit
                    // is already Celsius.
                    case "1": temp = (temp - 32) * 5 / 9; break;
                    case "2": temp = temp - 273.15; break;
                    default: break;
                }

                //压力被改动，计算压力为20
                if (item.TempUcModelView.PressIsChange)
                {

                    double press = 0;
                    // In gauge mode 0.1 is added to get absolute pressure, e.g. 0.5 gauge becomes
                    // 0.6 absolute; the second pass subtracts it again.
                    if (IsAb == false)//表压 等于绝压+0.1
                    {
                        press = item.TempUcModelView.CalPress+0.1;//小于0
                    }
                    else
                    {
                        press = item.TempUcModelView.CalPress;
                    }
                    
                    // Each gas converts only its own partial pressure: 0.6 total with SF6 at 70
                    // gives 0.42 for the SF6 call.
                    if (SF6Radio > 0)
                    {
                        p20p += SF6PressToP20ISO(press*SF6Radio*0.01,temp);                   
                    }
                    //添加液化温度计算
                    if (p20p != 0)
                    {
                        ConVisibi = Visibility.Visible;
                        ContensationCal(p20p);
                    }
                    else
                    {
                        ConVisibi = Visibility.Hidden;
                    }

                    if (N2Radio>0)
                    {
                        p20p += N2PressToP20(press*N2Radio*0.01,temp);
                    }
                    if (CF4Radio>0)
                    {
                        p20p += CF4PressToP20(press* CF4Radio *0.01, temp);
                    }
                    // Only the first usable flagged row is converted; later rows are left to the
                    // second pass.
                    break;
                }
            }


            foreach (var item in TempPressUCList)
            {
                if (!double.TryParse(item.TempUcModelView.Temp, out temp))
                {
                    continue;
                }
                // The factor is reset for each row, so every row shows its result in its own unit.
                int beishu = 1;
                //换算单位，为了得到正确的显示值和计算值（显示值是字符串，计算值是double）
                switch (item.TempUcModelView.PressUnit)
                {
                    case "0": beishu = 1000000; break;
                    case "1": beishu = 10; break;
                    default: break;
                }
                //里面校正计算
                switch (item.TempUcModelView.TempUnit)
                {
                    case "1": temp =(temp-32)*5/9; break;
                    case "2": temp = temp - 273.15; break;
                    default: break;
                }
                // The source row is not overwritten, so the value the user typed stays as it is.
                if (!item.TempUcModelView.PressIsChange)
                {
                    double press = 0;
                    if (SF6Radio > 0)
                    {
                        // Each gas gets its fraction of the total p20p, e.g. p20p 0.5 with SF6 70
                        // and N2 30 gives 0.35 and 0.15, each converted at this row's temperature
                        // and then added together.
                        press += SF6P20ToPressISO(p20p * SF6Radio *0.01, temp);

                    }
                    if (N2Radio>0)
                    {
                        press += N2P20ToPress(p20p * N2Radio *0.01, temp);
                    }
                    if (CF4Radio > 0)
                    {
                        press += CF4P20ToPress(p20p * CF4Radio *0.01, temp);
                    }                  
                    if (IsAb == false)
                    {
                        press -= 0.1;//表压
                    }

                    //判断是否已经液化了，看过国外的软件后总结
                    if (ConVisibi==Visibility.Visible&&temp<double.Parse(ConTemp))
                    {
                        item.TempUcModelView.Press = "液化";
                    }
                    else
                    {
                        item.TempUcModelView.CalPress = press;
                        // The display has four decimals in the row's unit: 0.4321 with unit "1"
                        // shows "4.3210".
                        item.TempUcModelView.Press = (press * beishu).ToString("f4");
                    }                 
                }             
            }
        }


        //液化温度计算
        private void ContensationCal(double press)
        {
            // Finds the condensation temperature for an SF6 20 °C pressure. First it finds the
            // state variable vediff that gives that pressure at 293.15 K, then it moves temp from
            // 20 until the curve pe rises to the pressure at that vediff.
            double temp = 20;
            double p;
            double pe = 0;
            double vapor = 200;
            double vediff = 0;

            double cal = 0;
            double koef_a = 0;
            double koef_b = 0;
            p = press;
            // vapor is divided by -10 on each pass: -20, 2, -0.2, 0.02, -0.002. The loop keeps
            // stepping while cal is on the wrong side of p, so each pass overshoots and the next,
            // smaller step comes back. For a positive p the -20 pass does not run.
            for (int i = 0; i < 5; i++)
            {
                vapor = vapor / (-10);
                while ((cal - p) * vapor < 0)
                {
                    vediff += vapor;
                    koef_a = 0.0000749 * (1 - 0.000727 * vediff);
                    koef_b = 0.0025059 * vediff * (1 - 0.000846 * vediff);
                    cal = 0.000056200 * vediff * 293.150 * (1 + koef_b) - vediff * vediff * koef_a;
                }
            }
            // vapor is not reset, so this search continues from -0.002 with steps 0.0002,
            // -0.00002, 0.000002, -0.0000002 and 0.00000002.
            for (int i = 0; i < 5; i++)
            {
                vapor = vapor / (-10);
                while ((pe - p) * vapor < 0)
                {
                    temp += vapor;
                    // p is recomputed at each temp from the fixed vediff and coefficients found in
                    // the first search.
                    p=0.0000562 * vediff *(273.150 + temp) * (1 + koef_b) - vediff * vediff * koef_a;
                    pe = Math.Pow(10, (4.3514 * (temp + 273.150) - 888.848) / (temp + 273.150 - 0.5903)) / 10;
                }
            }
            // Stored with two decimals; Cal2 reads it back with double.Parse.
            ConTemp = temp.ToString("f2");
        }
        //添加命令
        private void  AddCommand_DoExecute(object obj)
        {
            //清除错误信息
            ErrorMsg = "";
            var stackPanel= obj as StackPanel;
            // The panel holds two children besides the gas controls, so a count of 5 already means
            // three gases and nothing more is added.
            if (stackPanel.Children.Count >= 3 +2)
            {
                ErrorMsg = "最多只能计算三种气体";
            }
            else
            {
                var ucGas = new UC_Gas();
                //注册删除事件
                ucGas.DelCommand.DoExecute += DelCommand_DoExecute;
                // Inserted before the last child, like the temperature rows.
                stackPanel.Children.Insert(stackPanel.Children.Count-1, ucGas);
            }
           
        }

        //删除命令
        private void DelCommand_DoExecute(object obj)
        {
            try
            {
                //清除错误信息
                ErrorMsg ="";
                // If the object is not a UC_Gas or has no StackPanel parent, the exception is
                // caught and nothing is removed.
                var ucGas = obj as UC_Gas;
                (ucGas.Parent as StackPanel).Children.Remove(ucGas);
            }
            catch (Exception)
            {

            }
           

        }


        //删除温度命令
        private void DelTempCommand_DoExecute(object obj)
        {
            try
            {
                // The row is removed from both the panel and TempPressUCList; Cal2 only reads the
                // list, so a removed row no longer takes part.
                var uc = obj as TempPressUC;
                ((uc.Parent as StackPanel)).Children.Remove(uc);
                TempPressUCList.Remove(uc);
            }
            catch (Exception)
            {}
        }

        //国标计算
        //特殊气体换算
        private static double[] V = new double[50000]; //实际体积
        
        /// <summary>
        /// Finds pv such that the temperature-dependent equation gives press at temp, using the
        /// same ±20, 2, 0.2… sign-alternating search as ContensationCal, then evaluates the
        /// equation at 293.15 K.
        /// </summary>
        public double SF6PressToP20(double press, double temp)
        {
            double p = 0;
            double t;
            double temper = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            p = press;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                temper = temper / (-10);
                while ((p0 - p) * temper < 0)
                {
                    pv = pv + temper;
                    koef_a = 0.0000749 * (1 - 0.000727 * pv);
                    koef_b = 0.0025059 * pv * (1 - 0.000846 * pv);
                    p0 = 0.0000562 * pv * (273.15 + t) * (1 + koef_b) - pv * pv * koef_a;
                }
            }
            // Uses the koef_a and koef_b from the last search step, so the result matches the pv
            // that was found.
            p = 0.0000562 * pv * 293.15 * (1 + koef_b) - pv * pv * koef_a;
            return p;
        }

        /// <summary>
        /// Ideal-gas scaling to 20 °C: 0.5 at 60 °C gives 0.5*293.15/333.15 ≈ 0.440.
        /// </summary>
        public double N2PressToP20(double press, double temp)
        {
            double result = 0;
            double p20 = 293.15;
            result = press * p20  / (temp + 273.15);
            return result;
        }


        /// <summary>
        /// Uses the Soave–Redlich–Kwong form with T, Pc and omega for CF4. It solves the molar
        /// volume at temp and press by fixed-point iteration, then gets the pressure of that volume
        /// at 293.15 K, in MPa.
        /// </summary>
        public double CF4PressToP20(double press, double temp)
        {
            int i = 0;
            double p = 0;
            double temp2 = 0;
            double result = 0;

            // 标况温度
            double p20 = 293.15;
            double v1 = 0;
            double T = 227.51;
            double Pc = 3750000;
            double omega = 0.1785;
            double R = 8.314;
            double a;
            double b = 0;
            double m;
            p = press * 1000000;//转帕斯卡
            temp2 = temp + 273.15;

            //理想气体状态PV=RT
            V[0] = R * temp2 / p;
            // a uses the actual temperature, and v1 is the same attractive term at 293.15 K; the
            // result line uses v1 to give the 20 °C pressure.
            m = 0.480 + 1.574 * omega - 0.176 * Math.Pow(omega, 2);
            a = 0.42747 * Math.Pow(R, 2) * Math.Pow(T, 2) / Pc * Math.Pow(1 + m * (1 - Math.Pow(temp2 / T, 0.5)), 2);
            b = 0.08664 * Math.Pow(R, 1) * Math.Pow(T, 1) / Pc;
            v1 = 0.42747 * Math.Pow(R, 2) * Math.Pow(T, 2) / Pc * Math.Pow(1 + m * (1 - Math.Pow(p20 / T, 0.5)), 2);
            // V is a static array shared by both CF4 methods. The loop stops when two values
            // differ by 1e-15 or less, and the 50,000 slots limit it to 49,999 steps.
            do
            {
                i++;
                V[i] = R * temp2 / p + b - a * (V[i - 1] - b) / (p * V[i - 1] * (V[i - 1] + b));
            }
            while (Math.Abs(V[i] - V[i - 1]) > Math.Pow(10, -15));

            //把20°状态的体积转压力结果的单位换算
            result = (R * p20 / (V[i] - b) - v1 / (V[i] * (V[i] + b))) / 1000000;

            return result;
        }
        /// <summary>
        /// The reverse of SF6PressToP20: it finds pv for press at 293.15 K, then evaluates the same
        /// equation at temp.
        /// </summary>
        public double SF6P20ToPress(double press, double temp)
        {
            double p;
            double t;
            double peR = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            p = press;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                peR = peR / (-10);
                while ((p0 - p) * peR < 0)
                {
                    pv = pv + peR;
                    koef_a = 0.0000749 * (1 - 0.000727 * pv);
                    koef_b = 0.0025059 * pv * (1 - 0.000846 * pv);
                    p0 = 0.0000562 * pv * 293.15 * (1 + koef_b) - pv * pv * koef_a;
                }
            }
            p = 0.0000562 * pv * (273.15 + t) * (1 + koef_b) - pv * pv * koef_a;
            return p;
        }

        /// <summary>
        /// The reverse of N2PressToP20: 0.440 at 20 °C gives about 0.5 at 60 °C.
        /// </summary>
        public double N2P20ToPress(double press, double temp)
        {
            double result = 0;
            double v20 = 293.15;
            result = press * (temp + 273.15) / v20;
            return result;
        }

        /// <summary>
        /// The reverse of CF4PressToP20: it solves the volume at 293.15 K using v1, then gives the
        /// SRK pressure of that volume at temp with a, in MPa.
        /// </summary>
        public double CF4P20ToPress(double press, double temp)
        {
            int i = 0;
            double p = 0;
            double temp2 = 0;
            double result = 0;

            // 标况温度
            double p20 = 293.15;
            double v1 = 0;
            double T = 227.51;
            double Pc = 3750000;
            double omega = 0.1785;
            double R = 8.314;
            double a;
            double b = 0;
            double m;
            p = press * 1000000;//转帕斯卡
            temp2 = temp + 273.15;

            //理想气体状态PV=RT
            V[0] = R * p20 / p;
            m = 0.480 + 1.574 * omega - 0.176 * Math.Pow(omega, 2);
            a = 0.42747 * Math.Pow(R, 2) * Math.Pow(T, 2) / Pc * Math.Pow(1 + m * (1 - Math.Pow(temp2 / T, 0.5)), 2);
            b = 0.08664 * Math.Pow(R, 1) * Math.Pow(T, 1) / Pc;
            v1 = 0.42747 * Math.Pow(R, 2) * Math.Pow(T, 2) / Pc * Math.Pow(1 + m * (1 - Math.Pow(p20 / T, 0.5)), 2);
            do
            {
                i++;
                // The iteration uses v1, the 293.15 K term, because the volume is solved at 20 °C.
                V[i] = R * p20 / p + b - v1 * (V[i - 1] - b) / (p * V[i - 1] * (V[i - 1] + b));
            }
            while (Math.Abs(V[i] - V[i - 1]) > Math.Pow(10, -15));

            //把20°状态的体积转压力结果的单位换算
            result = (R * temp2 / (V[i] - b) - a / (V[i] * (V[i] + b))) / 1000000;
            return result;
        }


        //iso特殊气体换算
        public double SF6PressToP20ISO(double press, double temp)
        {
            // Cal2 uses this version for SF6. It finds pv with the temperature-dependent
            // polynomial at temp, then evaluates the fixed 20 °C form.
            double p = 0;
            double t;
            double temper = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            // The pressure is multiplied by 10 for the polynomial and the result divided by 10, so
            // the input and output units are the same.
            p = press * 10;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                temper = temper / (-10);
                while ((p0 - p) * temper < 0)
                {
                    pv = pv + temper;
                    koef_a = 0.00073882 - 0.0000005132105 * pv;
                    koef_b = 0.00250695 - 0.00000212283 * pv;
                    p0 = (0.000569502 * (273.15 + temp) * koef_b - koef_a) * pv * pv + 0.000569502 * (273.15 + temp) * pv;//国标
                }
            }
            // 0.1669495113 matches 0.000569502 × 293.15, so this is the same polynomial with the
            // temperature fixed at 293.15 K.
            p = (0.1669495113 * koef_b - koef_a) * pv * pv + 0.1669495113 * pv;//国际
            return p / 10;
        }
        /// <summary>
        /// The reverse of SF6PressToP20ISO, used by the second pass of Cal2: it finds pv from the
        /// 20 °C form, then evaluates it at temp.
        /// </summary>
        public double SF6P20ToPressISO(double press, double temp)
        {
            double p = 0;
            double t;
            double temper = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            p = press * 10;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                temper = temper / (-10);
                while ((p0 - p) * temper < 0)
                {
                    pv = pv + temper;
                    koef_a = 0.00073882 - 0.0000005132105 * pv;
                    koef_b = 0.00250695 - 0.00000212283 * pv;
                    p0 = (0.1669495113 * koef_b - koef_a) * pv * pv + 0.1669495113 * pv;//国际
                }
            }
            p = (0.000569502 * (273.15 + temp) * koef_b - koef_a) * pv * pv + 0.000569502 * (273.15 + temp) * pv;//国标
            return p / 10;
        }

        //露点算法
        public double SF6PressToP20LY(double press, double temp)
        {
            // Same search as SF6PressToP20, but with the coefficients 0.0000570/0.0000750/0.002506
            // and the offsets 273.0 and 293.0.
            double p = 0;
            double t;
            double temper = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            p = press;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                temper = temper / (-10);
                while ((p0 - p) * temper < 0)
                {
                    pv = pv + temper;
                    koef_a = (0.0000750 * (1 - 0.000727 * pv));
                    koef_b = (0.002506 * pv * (1 - 0.000846 * pv));
                    p0 = (0.0000570 * pv * (273.0 + t) * (1 + koef_b) - pv * pv * koef_a);
                }
            }
            p = (0.0000570 * pv * 293.0 * (1 + koef_b) - pv * pv * koef_a);
            return p;
        }
        public double SF6P20ToPressLY(double press, double temp)
        {
            // The reverse of SF6PressToP20LY: it finds pv at 293 K and evaluates it at 273.0 +
            // temp.
            double p = 0;
            double t;
            double temper = 200;
            double pv = 0.0;
            double p0 = 0.0;
            double koef_a = 0.0;
            double koef_b = 0.0;
            p = press;
            t = temp;

            for (int i = 0; i < 5; i++)
            {
                temper = temper / (-10);
                while ((p0 - p) * temper < 0)
                {
                    pv = pv + temper;
                    koef_a = (0.0000750 * (1 - 0.000727 * pv));
                    koef_b = (0.002506 * pv * (1 - 0.000846 * pv));
                    p0 = (0.0000570 * pv * 293 * (1 + koef_b) - pv * pv * koef_a);
                }
            }
            p = (0.0000570 * pv * (273.0 + t) * (1 + koef_b) - pv * pv * koef_a);
            return p;
        }
    }
}
