/*
 * Drives a humidity conversion screen: the user enters temperature, total pressure and carrier gas
 * plus one moisture quantity (relative humidity, dew or frost point, absolute humidity, ppm,
 * mixing ratio, vapour pressure or wet-bulb temperature), and the Cal command derives the rest.
 * Each input setter parses its text, converts it to a base unit held in a Cal field or Pw, and
 * when the number really changes raises its own IsChange flag and lowers the other seven.
 * CalCommand_DoExecute first refreshes the cached saturation pressure Pws if it was zeroed, then
 * handles the first raised flag: that quantity becomes water-vapour pressure, relative humidity is
 * written from it, and the remaining quantities are rebuilt from the relative humidity text.
 * Temperature, pressure and gas edits zero Pws and, once a relative humidity calculation has run,
 * flag the dew point to be held. Unit properties rewrite the shown text in the new unit through
 * the matching value setter.
 */
using MiteBex.Common;
using MiteBex.View;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MiteBex.ModelView
{
    public class SencondViewModel : NotifyBase
    {
        //空气摩尔质量(g/mol)
        private const double AirMolarMass = 28.96443;
        //甲烷摩尔质量(g/mol)
        private const double CH4MolarMass = 16.043;
        //二氧化碳摩尔质量(g/mol)
        private const double CO2MolarMass = 44.01;
        //六氟化硫摩尔质量(g/mol)
        private const double SF6MolarMass = 146.055;
        //氩气摩尔质量(g/mol)
        private const double ArMolarMass = 39.948;
        //氧气摩尔质量(g/mol)
        private const double O2MolarMass = 31.999;
        //二氮气摩尔质量(g/mol)
        private const double N2MolarMass = 28.013;
        //氢气摩尔质量(g/mol)
        private const double H2MolarMass = 2.016;
        //水蒸气摩尔质量(g/mol)
        private const double H2OMolarMass = 18.0154;
        //水的比热容
        private const double Cpw = 1.84;
        //水在0度时的汽化热
        private const double hwe = 2501;
        //MET.03　手册的系数A
        private const double WMOConstantA = 0.000662;
        //MET.03　手册的系数B
        private const double WMOConstantB = 0.00115;
        //标准系数A
        private const double StandardConstantA = 0.000585;
        //标准系数B
        private const double StandardConstantB = 0;
        /// <summary>
        /// Pending-input flags. A value setter raises its own flag and lowers the other seven when
        /// its parsed number differs from the stored base value; CalCommand_DoExecute tests them in
        /// this declaration order, relative humidity first and vapour pressure last, and lowers the
        /// one it handles.
        /// </summary>
        private bool ReHumidityIsChange = false;
        /// <summary>
        /// Besides the DewPoint setter, the Temp, Press and GasType setters raise this flag without
        /// lowering the others, so a pending relative humidity edit still wins because it is tested
        /// first.
        /// </summary>
        private bool DewPointIsChange = false;
        private bool FrostPointIsChange = false;
        private bool AbHumidityIsChange = false;
        private bool PPMIsChange = false;
        private bool WetIsChange = false;
        private bool MixRadioIsChange = false;
        private bool PwIsChange = false;

        /// <summary>
        /// Base values of the inputs: relative humidity in percent, dew and frost points in degrees
        /// Celsius after unit conversion, and absolute humidity, ppm, wet-bulb and mixing ratio in
        /// their code "0" scales. Setters compare new entries against these, and the calculation
        /// steps overwrite them with computed results.
        /// </summary>
        private double CalReH = 0;
        private double CalDP = 0;
        private double CalFP = 0;
        private double CalAbH = 0;
        private double Calppm = 0;
        private double CalWet = 0;
        private double CalMixRadio = 0;
        /// <summary>
        /// Molar mass of the selected carrier gas in g/mol, used by the mixing-ratio conversions;
        /// GasType leaves it unchanged for codes outside "0" to "7".
        /// </summary>
        private double CalGassMolarMass = AirMolarMass;
        /// <summary>
        /// Ambient temperature in degrees Celsius, matching the initial "23" text shown with unit
        /// code "0".
        /// </summary>
        private double CalTemp = 23;
        /// <summary>
        /// Total pressure in the code "0" pressure scale, matching the initial "101325" text; every
        /// other pressure unit is multiplied into this scale before use.
        /// </summary>
        private double CalPress = 101325;
        /// <summary>
        /// Saturation vapour pressure at CalTemp in the CalPress scale, cached between
        /// calculations. Zero means stale; Temp, Press, GasType and Clear zero it so the next
        /// calculation recomputes it with the current enhancement factor.
        /// </summary>
        private double Pws = 0;
        /// <summary>
        /// Water-vapour partial pressure in the CalPress scale, written by the relative humidity
        /// branch, DPToPw, the VaporPress setter and VaporPressUnit; the VaporPress setter compares
        /// new entries against it.
        /// </summary>
        private double Pw = 0;
        /// <summary>
        /// True at start and after Clear, and set false only by the relative humidity branch; while
        /// false, temperature, pressure or gas edits raise DewPointIsChange so the next calculation
        /// keeps the dew point and re-derives the rest.
        /// </summary>
        private bool IsClear = true;
        /// <summary>
        /// Display texts bound to the view; each numeric one pairs with a unit code string that
        /// starts at "0", while the Cal fields above hold the parsed base values.
        /// </summary>
        private string temp = "23";
        private string gasType = "0";
        private string tempUnit = "0";
        private string relativeHumidity;
        private string dewPoint;
        private string dewPointUnit = "0";
        private string frostPoint;
        private string frostPointUnit = "0";
        private string press = "101325";
        private string pressUnit = "0";
        private string absoluteHumidity;
        private string absoluteHumidityUnit = "0";
        private string ppm;
        private string mixingRadio;
        private string mixingRadioUnit = "0";
        private string waterContent;
        private string waterContentUnit = "0";
        private string vaporPress;
        private string vaporPressUnit = "0";
        private string wetBulb;
        private string saturationVaporPress;

        /// <summary>
        /// Command objects bound from the view; each forwards execution to the handler attached to
        /// its DoExecute event in the constructor.
        /// </summary>
        public CommandBase AddCommand { get; set; }
        public CommandBase CalCommand { get; set; }
        public CommandBase ClrCommand { get; set; }
        public CommandBase EnterKewDownCommand { get; set; }

        /// <summary>
        /// Two buttons that EnterKeyDown focuses in turn to pull keyboard focus off the active text
        /// box.
        /// </summary>
        private Button calBtn;
        private Button calBtn1;

        /// <summary>
        /// Both buttons must be non-null, since EnterKeyDown calls Focus on each of them directly.
        /// </summary>
        public SencondViewModel(Button btn, Button btn1)
        {
            this.AddCommand = new CommandBase();
            this.AddCommand.DoExecute += AddCommand_DoExecute;
            this.CalCommand = new CommandBase();
            this.CalCommand.DoExecute += CalCommand_DoExecute;
            this.ClrCommand = new CommandBase();
            this.ClrCommand.DoExecute += ClrCommand_DoExecute;
            this.EnterKewDownCommand = new CommandBase();
            this.EnterKewDownCommand.DoExecute += EnterKeyDown;
            calBtn = btn;
            calBtn1 = btn1;
        }

        /// <summary>
        /// Runs a calculation from the Enter key while the cursor is still inside a text box; obj
        /// must be that TextBox.
        /// </summary>
        private void EnterKeyDown(object obj)
        {
            TextBox tx = obj as TextBox;
            // Moving focus away from the text box lets a binding that updates on lost focus, as
            // the WPF default for TextBox.Text does, push the typed text into its setter before
            // the calculation reads it.
            calBtn.Focus();
            calBtn1.Focus();
            // Same work as the Cal command, now with the edited value committed and its flag
            // raised.
            this.CalCommand_DoExecute(obj);
            // Returns focus to the box; when obj is not a TextBox, tx is null and this call
            // throws.
            tx.Focus();
        }

        /// <summary>
        /// Resets every displayed result, the temperature, the pressure and several unit codes to
        /// their starting values, then lowers all flags and clears the cached values so the next
        /// calculation starts fresh. Blanking the texts first runs their setters, which can raise
        /// flags and store 0 as base values, so the flag resets have to come after the blanking.
        /// </summary>
        private void ClrCommand_DoExecute(object obj)
        {
            this.RelativeHumidity = "";
            this.DewPoint = "";
            this.FrostPoint = "";
            this.PPM = "";
            this.AbsoluteHumidity = "";
            this.MixingRadio = "";
            this.VaporPress = "";
            this.WetBulb = "";
            this.SaturationVaporPress = "";
            this.AbsoluteHumidityUnit = "0";
            // TempUnit is reset before Temp and PressUnit before Press, so "23" and "101325" are
            // parsed in code "0" units.
            this.TempUnit = "0";
            this.PressUnit = "0";
            this.MixingRadioUnit = "0";
            this.VaporPressUnit = "0";
            this.Temp = "23";
            this.Press = "101325";
            this.IsClear = true;
            // Lowered after all the property writes above, since those setters may have raised
            // flags while parsing empty or reset text.
            ReHumidityIsChange = false;
            DewPointIsChange = false;
            FrostPointIsChange = false;
            AbHumidityIsChange = false;
            PPMIsChange = false;
            WetIsChange = false;
            MixRadioIsChange = false;
            PwIsChange = false;
            // Zeroing Pws forces a fresh saturation pressure; CalReH and CalWet are zeroed here
            // because their setters keep the old base value when given empty text, and a later
            // entry equal to that old number would otherwise raise no flag.
            Pws = 0;
            CalReH = 0;
            CalWet = 0;
        }

        /// <summary>
        /// Runs one calculation: refreshes Pws if stale, then picks the first raised flag in a
        /// fixed order, converts that input to vapour pressure, sets relative humidity via CalRH
        /// (or directly in the relative humidity branch), and recomputes the other quantities. When
        /// no flag is raised only the saturation pressure may change.
        /// </summary>
        private void CalCommand_DoExecute(object obj)
        {
            // Pws is zeroed whenever temperature, pressure or gas change, or on Clear.
            if (Pws == 0)
            {
                // CalPws works in the CalPress scale divided by 100, hence the factor 100. At 23
                // °C and 101325, Ews gives about 28.11 and Factor about 1.004, so Pws is about
                // 2822.7.
                Pws = CalPws(CalTemp) * 100;
                //КFP考虑增强因子
                switch (VaporPressUnit)
                {
                    // Shows Pws in the current vapour-pressure unit: each case divides by the same
                    // factor the VaporPress setter multiplies by, so with code "3" about 2822.7
                    // becomes "2.8227".
                    case "0":
                        SaturationVaporPress = Pws.ToString("f4");
                        break;
                    case "1":
                        SaturationVaporPress = Math.Round((float)Pws / 100, 4).ToString("f4");
                        break;
                    case "2":
                        SaturationVaporPress = Math.Round((float)Pws / 100, 4).ToString("f4");
                        break;
                    case "3":
                        SaturationVaporPress = Math.Round((float)Pws / 1000, 4).ToString("f4");
                        break;
                    case "4":
                        SaturationVaporPress = Math.Round((float)Pws / 1000 / 1000, 4).ToString("f4");
                        break;
                    case "5":
                        SaturationVaporPress = Math.Round((float)Pws / 1000 / 100, 4).ToString("f4");
                        break;
                    case "6":
                        SaturationVaporPress = Math.Round((float)Pws / 101325, 4).ToString("f4");
                        break;
                    case "7":
                        SaturationVaporPress = Math.Round((float)Pws / 9.807, 4).ToString("f4");
                        break;
                    case "8":
                        SaturationVaporPress = Math.Round((float)Pws / 249.089, 4).ToString("f4");
                        break;
                    case "9":
                        SaturationVaporPress = Math.Round((float)Pws / 6894.757, 4).ToString("f4");
                        break;
                    case "10":
                        SaturationVaporPress = Math.Round((float)Pws / 108219.757, 4).ToString("f4");
                        break;
                    case "11":
                        SaturationVaporPress = Math.Round((float)Pws / 133.322, 4).ToString("f4");
                        break;
                    case "12":
                        SaturationVaporPress = Math.Round((float)Pws / 3386.388, 4).ToString("f4");
                        break;
                }
            }
            // Only this branch computes Pw straight from relative humidity and recalculates the
            // dew point; the other branches convert their own input to vapour pressure and let
            // CalRH write relative humidity, which the following helpers then parse.
            if (ReHumidityIsChange)
            {
                // From now on, temperature, pressure and gas edits will flag the dew point to be
                // held.
                IsClear = false;
                ReHumidityIsChange = false;
                // Base-scale vapour pressure; with Pws about 2822.7 and 50 percent, Pw is about
                // 1411.35.
                Pw = Pws * CalReH / 100;
                //VP考虑增强因子
                switch (VaporPressUnit)
                {
                    // Writing VaporPress runs its setter, which re-parses the rounded text; if
                    // that differs from Pw by more than 0.005 it stores the rounded value in Pw
                    // and raises PwIsChange.
                    case "0":
                        VaporPress = Pw.ToString("f4");
                        break;
                    case "1":
                        VaporPress = Math.Round((float)Pw / 100, 4).ToString("f4");
                        break;
                    case "2":
                        VaporPress = Math.Round((float)Pw / 100, 4).ToString("f4");
                        break;
                    case "3":
                        VaporPress = Math.Round((float)Pw / 1000, 4).ToString("f4");
                        break;
                    case "4":
                        VaporPress = Math.Round((float)Pw / 1000 / 1000, 4).ToString("f4");
                        break;
                    case "5":
                        VaporPress = Math.Round((float)Pw / 1000 / 100, 4).ToString("f4");
                        break;
                    case "6":
                        VaporPress = Math.Round((float)Pw / 101325, 4).ToString("f4");
                        break;
                    case "7":
                        VaporPress = Math.Round((float)Pw / 9.807, 4).ToString("f4");
                        break;
                    case "8":
                        VaporPress = Math.Round((float)Pw / 249.089, 4).ToString("f4");
                        break;
                    case "9":
                        VaporPress = Math.Round((float)Pw / 6894.757, 4).ToString("f4");
                        break;
                    case "10":
                        VaporPress = Math.Round((float)Pw / 108219.757, 4).ToString("f4");
                        break;
                    case "11":
                        VaporPress = Math.Round((float)Pw / 133.322, 4).ToString("f4");
                        break;
                    case "12":
                        VaporPress = Math.Round((float)Pw / 3386.388, 4).ToString("f4");
                        break;
                }
                // Each helper reads the RelativeHumidity text together with Pws, CalTemp and
                // CalPress, and writes its result through its property; those setters compare
                // against the Cal field just set, and within their thresholds they raise no new
                // flag.
                ApproximatingDP();
                ApproximatingFP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
                ApproximatingWB();
            }
            else if (DewPointIsChange)
            {
                // The dew point is typed or held after an environment change; Pw comes from the
                // saturation pressure at CalDP, and ApproximatingDP is skipped so that value stays
                // as entered.
                DewPointIsChange = false;
                DPToPw();
                ApproximatingFP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
                ApproximatingWB();
            }
            else if (FrostPointIsChange)
            {
                // FPToPw uses the water or the ice formula by the sign of CalFP; ApproximatingFP
                // is skipped so the entered frost point stays.
                FrostPointIsChange = false;
                FPToPw();
                ApproximatingDP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
                ApproximatingWB();
            }
            else if (AbHumidityIsChange)
            {
                // AbHToPw inverts the absolute humidity formula at CalTemp; the entered absolute
                // humidity is not recomputed.
                AbHumidityIsChange = false;
                AbHToPw();
                ApproximatingDP();
                ApproximatingFP();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
                ApproximatingWB();
            }
            else if (PPMIsChange)
            {
                // PPMToPw inverts the ppm formula at CalPress; the entered ppm is not recomputed.
                PPMIsChange = false;
                PPMToPw();
                ApproximatingDP();
                ApproximatingFP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                ApproximatingWB();
            }
            else if (WetIsChange)
            {
                // The wet-bulb entry is kept, so ApproximatingWB is not called on this path.
                WetIsChange = false;
                // TwToPw returns vapour pressure in the Ews scale, so it is multiplied by 100
                // before CalRH, which expects the CalPress scale.
                double tempPw = TwToPw(CalWet, CalTemp, CalPress);
                CalRH(100 * tempPw);
                ApproximatingDP();
                ApproximatingFP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
            }
            else if (MixRadioIsChange)
            {
                // MixRadioToPw inverts the mixing-ratio formula for the current gas and pressure;
                // the entered mixing ratio is not recomputed.
                MixRadioIsChange = false;
                MixRadioToPw();
                ApproximatingDP();
                ApproximatingFP();
                CalAbHumidity();
                CalPPM(CalPress);
                ApproximatingWB();
            }
            else if (PwIsChange)
            {
                // Pw was stored in the CalPress scale by the VaporPress setter and goes straight
                // to CalRH.
                PwIsChange = false;
                CalRH(Pw);
                ApproximatingDP();
                ApproximatingFP();
                CalAbHumidity();
                CalMixingRadio(CalPress);
                CalPPM(CalPress);
                ApproximatingWB();
            }
        }

        /// <summary>
        /// obj must be a StackPanel that already holds at least one child; the new control is
        /// inserted just before the last child, because Insert at Count - 1 with an empty panel
        /// throws.
        /// </summary>
        private void AddCommand_DoExecute(object obj)
        {
            StackPanel s = obj as StackPanel;
            var gas = new UC_GasEx();
            // The handler is attached per control so its own delete command removes it again.
            gas.DelCommand.DoExecute += DelCommand_DoExecute;
            s.Children.Insert(s.Children.Count - 1, gas);
        }

        /// <summary>
        /// obj is cast to UC_GasEx; both it and a StackPanel parent must be present for the
        /// removal.
        /// </summary>
        private void DelCommand_DoExecute(object obj)
        {
            UC_GasEx s = obj as UC_GasEx;
            (s.Parent as StackPanel).Children.Remove(s);
        }

        #region 测量环境
        /// <summary>
        /// 界面温度
        /// </summary>
        public string Temp
        {
            get
            {
                return temp;
            }
            set
            {
                // Identical text is ignored, so a rewrite from TempUnit that produces the same
                // string does nothing.
                if (this.temp != value)
                {
                    double tempD = 0;
                    // Text is converted to Celsius by the current unit: code "1" applies (x −
                    // 32)·5/9, so "68" gives 20; code "2" subtracts 273.15, so "296.15" gives 23.
                    if (double.TryParse(value, out tempD))
                    {
                        switch (this.TempUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                tempD = (float)(tempD - 32) * 5 / 9;
                                break;
                            case "2":
                                tempD = tempD - 273.15;
                                break;
                        }

                        this.temp = value;
                    }
                    else
                    {
                        // When parsing fails the display becomes "0" and tempD stays 0, so the
                        // check below treats the entry as 0 °C.
                        this.temp = "0";
                    }
                    // A change beyond 0.0001 °C zeroes Pws so the next calculation recomputes it;
                    // after a relative humidity calculation the dew point is flagged to be held
                    // while the rest is re-derived.
                    if (Math.Abs(tempD - CalTemp) > 0.0001)
                    {
                        this.Pws = 0;
                        CalTemp = tempD;
                        if (!IsClear)
                        {
                            DewPointIsChange = true;
                        }
                    }
                    this.DoNotify("Temp");
                }
            }
        }
        /// <summary>
        /// 测量气体
        /// </summary>
        public string GasType
        {
            get
            {
                return gasType;
            }
            set
            {
                // Stores, notifies and zeroes Pws on every assignment, even with the same code,
                // since Factor depends on the gas code.
                gasType = value;
                this.DoNotify("GasType");
                this.Pws = 0;
                if (!IsClear)
                {
                    DewPointIsChange = true;
                }
                // Codes "0" to "7" pick a molar mass; any other code keeps the previous one.
                // Factor applies its enhancement only for codes "0" and "6".
                switch (value)
                {
                    case "0":
                        CalGassMolarMass = AirMolarMass;
                        break;
                    case "1":
                        CalGassMolarMass = CH4MolarMass;
                        break;
                    case "2":
                        CalGassMolarMass = CO2MolarMass;
                        break;
                    case "3":
                        CalGassMolarMass = SF6MolarMass;
                        break;
                    case "4":
                        CalGassMolarMass = ArMolarMass;
                        break;
                    case "5":
                        CalGassMolarMass = O2MolarMass;
                        break;
                    case "6":
                        CalGassMolarMass = N2MolarMass;
                        break;
                    case "7":
                        CalGassMolarMass = H2MolarMass;
                        break;
                }
            }
        }
        /// <summary>
        /// 测量温度
        /// </summary>
        public string TempUnit
        {
            get
            {
                return tempUnit;
            }
            set
            {
                // If the Temp text does not parse, the unit code stays unchanged and only the
                // notification fires.
                if (value != tempUnit)
                {
                    double tempD = 0;
                    // The old code is still in tempUnit here, so the text is read in the unit it
                    // was typed in and converted to Celsius.
                    if (double.TryParse(Temp, out tempD))
                    {
                        switch (tempUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                tempD = (float)(tempD - 32) * 5 / 9;
                                break;
                            case "2":
                                tempD = tempD - 273.15;
                                break;
                        }

                        // The code changes before Temp is rewritten, so the Temp setter parses the
                        // new text in the new unit; 20 °C switched to code "1" becomes "68.00",
                        // which parses back to 20.
                        tempUnit = value;
                        switch (value)
                        {
                            case "0":
                                Temp = tempD.ToString("f2");
                                break;
                            case "1":
                                Temp = (tempD * 9 / 5 + 32).ToString("f2");
                                break;
                            case "2":
                                Temp = (tempD + 273.15).ToString("f2");
                                break;
                        }
                    }
                    this.DoNotify("TempUnit");
                }
            }
        }
        /// <summary>
        /// 相对湿度
        /// </summary>
        public string RelativeHumidity
        {
            get
            {
                return relativeHumidity;
            }
            set
            {
                // No text-equality guard: the flag depends only on whether the parsed number
                // differs exactly from CalReH, and the text is stored even when it does not parse.
                double temp = 0;
                if (double.TryParse(value, out temp))
                {
                    if (temp != CalReH)
                    {
                        ReHumidityIsChange = true;
                        DewPointIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        WetIsChange = false;
                        MixRadioIsChange = false;
                        PwIsChange = false;
                        // Percent, stored as typed, so "50" stores 50.
                        CalReH = temp;
                    }
                }
                else
                {
                    // An unparsable entry only lowers this flag; other pending flags and CalReH
                    // keep their values.
                    ReHumidityIsChange = false;
                }
                relativeHumidity = value;
                this.DoNotify("RelativeHumidity");
            }
        }
        /// <summary>
        /// 露点
        /// </summary>
        public string DewPoint
        {
            get
            {
                return dewPoint;
            }
            set
            {
                if (dewPoint != value)
                {
                    double temp = 0;
                    // Same unit handling as Temp, so code "2" with "263.15" gives −10 °C.
                    if (double.TryParse(value, out temp))
                    {
                        switch (DewPointUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)(temp - 32) * 5 / 9;
                                break;
                            case "2":
                                temp = temp - 273.15;
                                break;
                        }
                        dewPoint = value;
                    }
                    else
                    {
                        // An unparsable entry is shown blank while temp stays 0, so it is compared
                        // and possibly stored as 0 °C.
                        dewPoint = "";
                    }
                    // The 0.01 threshold matches the two-decimal text that ApproximatingDP writes,
                    // so writing back a computed dew point raises no flag.
                    if (Math.Abs(temp - CalDP) > 0.01)
                    {
                        DewPointIsChange = true;
                        ReHumidityIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        WetIsChange = false;
                        MixRadioIsChange = false;
                        PwIsChange = false;
                        CalDP = temp;
                    }
                    this.DoNotify("DewPoint");
                }
            }
        }
        /// <summary>
        /// 露点单位
        /// </summary>
        public string DewPointUnit
        {
            get
            {
                return dewPointUnit;
            }
            set
            {
                if (value != dewPointUnit)
                {
                    double temp = 0;
                    // Reads the DewPoint text in the old code, converts it to Celsius, then
                    // rewrites it in the new code; "-10.00" in code "0" becomes "263.15" in code
                    // "2". If the text does not parse, the code stays unchanged.
                    if (double.TryParse(DewPoint, out temp))
                    {
                        switch (dewPointUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)(temp - 32) * 5 / 9;
                                break;
                            case "2":
                                temp = temp - 273.15;
                                break;
                        }

                        // The DewPoint setter then compares the re-parsed value with CalDP within
                        // 0.01, so conversion round-off does not flag a change.
                        dewPointUnit = value;
                        switch (value)
                        {
                            case "0":
                                DewPoint = temp.ToString("f2");
                                break;
                            case "1":
                                DewPoint = (temp * 9 / 5 + 32).ToString("f2");
                                break;
                            case "2":
                                DewPoint = (temp + 273.15).ToString("f2");
                                break;
                        }
                    }

                    this.DoNotify("DewPointUnit");
                }
            }
        }
        /// <summary>
        /// 霜点
        /// </summary>
        public string FrostPoint
        {
            get
            {
                return frostPoint;
            }
            set
            {
                if (frostPoint != value)
                {
                    double temp = 0;
                    // Same Celsius conversion as DewPoint; an unparsable entry is blanked and
                    // compared as 0 °C.
                    if (double.TryParse(value, out temp))
                    {
                        switch (FrostPointUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)(temp - 32) * 5 / 9;
                                break;
                            case "2":
                                temp = temp - 273.15;
                                break;
                        }
                        frostPoint = value;
                    }
                    else
                    {
                        frostPoint = "";
                    }
                    // The 0.01 threshold matches the two-decimal text that ApproximatingFP writes
                    // back.
                    if (Math.Abs(temp - CalFP) > 0.01)
                    {
                        DewPointIsChange = false;
                        ReHumidityIsChange = false;
                        FrostPointIsChange = true;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        WetIsChange = false;
                        MixRadioIsChange = false;
                        PwIsChange = false;
                        CalFP = temp;
                    }
                    this.DoNotify("FrostPoint");
                }
            }
        }
        /// <summary>
        /// 霜点单位
        /// </summary>
        public string FrostPointUnit
        {
            get
            {
                return frostPointUnit;
            }
            set
            {
                if (value != frostPointUnit)
                {
                    double temp = 0;
                    // Rewrites the FrostPoint text from the old code to the new one through
                    // Celsius; the code stays unchanged if the text does not parse.
                    if (double.TryParse(FrostPoint, out temp))
                    {
                        switch (frostPointUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)(temp - 32) * 5 / 9;
                                break;
                            case "2":
                                temp = temp - 273.15;
                                break;
                        }

                        frostPointUnit = value;
                        switch (value)
                        {
                            case "0":
                                FrostPoint = temp.ToString("f2");
                                break;
                            case "1":
                                FrostPoint = (temp * 9 / 5 + 32).ToString("f2");
                                break;
                            case "2":
                                FrostPoint = (temp + 273.15).ToString("f2");
                                break;
                        }
                    }

                    this.DoNotify("FrostPointUnit");
                }
            }
        }
        /// <summary>
        /// 测量压力
        /// </summary>
        public string Press
        {
            get
            {
                return press;
            }
            set
            {
                if (this.press != value)
                {
                    double temp = 0;
                    // Multiplies the typed number into the CalPress scale by the current code, so
                    // code "3" with "101.325" gives 101325.
                    if (double.TryParse(value, out temp))
                    {
                        switch (pressUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = temp * 100;
                                break;
                            case "2":
                                temp = temp * 100;
                                break;
                            case "3":
                                temp = temp * 1000;
                                break;
                            case "4":
                                temp = temp * 1000000;
                                break;
                            case "5":
                                temp = temp * 100000;
                                break;
                            case "6":
                                temp = temp * 101325;
                                break;
                            case "7":
                                temp = temp * 9.807;
                                break;
                            case "8":
                                temp = temp * 249.089;
                                break;
                            case "9":
                                temp = temp * 6894.757;
                                break;
                            case "10":
                                temp = temp * 108219.757;
                                break;
                            case "11":
                                temp = temp * 133.322;
                                break;
                            case "12":
                                temp = temp * 3386.388;
                                break;
                        }

                        // Only parsable text is stored; otherwise the previous text stays shown
                        // while temp remains 0 for the check below.
                        this.press = value;
                    }

                    // A change beyond 0.0001 zeroes Pws, because Factor depends on CalPress, and
                    // holds the dew point once a relative humidity calculation has run.
                    if (Math.Abs(temp - CalPress) > 0.0001)
                    {
                        this.Pws = 0;
                        CalPress = temp;
                        if (!IsClear)
                        {
                            DewPointIsChange = true;
                        }
                    }

                    this.DoNotify("Press");
                }
            }
        }
        /// <summary>
        /// 测量压力单位
        /// </summary>
        public string PressUnit
        {
            get
            {
                return pressUnit;
            }
            set
            {
                if (value != pressUnit)
                {
                    double temp = 0;
                    // Reads the stored text in the old code and multiplies it into the CalPress
                    // scale; the code only changes if the text parses.
                    if (double.TryParse(press, out temp))
                    {
                        switch (pressUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = temp * 100;
                                break;
                            case "2":
                                temp = temp * 100;
                                break;
                            case "3":
                                temp = temp * 1000;
                                break;
                            case "4":
                                temp = temp * 1000000;
                                break;
                            case "5":
                                temp = temp * 100000;
                                break;
                            case "6":
                                temp = temp * 101325;
                                break;
                            case "7":
                                temp = temp * 9.807;
                                break;
                            case "8":
                                temp = temp * 249.089;
                                break;
                            case "9":
                                temp = temp * 6894.757;
                                break;
                            case "10":
                                temp = temp * 108219.757;
                                break;
                            case "11":
                                temp = temp * 133.322;
                                break;
                            case "12":
                                temp = temp * 3386.388;
                                break;
                        }
                        // The text is rewritten in the new code, rounded to four decimals after a
                        // single-precision division, so 101325 becomes "1" for code "6" and
                        // "101.325" for code "3".
                        pressUnit = value;
                        switch (value)
                        {
                            case "0":
                                Press = temp.ToString();
                                break;
                            case "1":
                                Press = Math.Round((float)temp / 100, 4).ToString();
                                break;
                            case "2":
                                Press = Math.Round((float)temp / 100, 4).ToString();
                                break;
                            case "3":
                                Press = Math.Round((float)temp / 1000, 4).ToString();
                                break;
                            case "4":
                                Press = Math.Round((float)temp / 1000 / 1000, 4).ToString();
                                break;
                            case "5":
                                Press = Math.Round((float)temp / 1000 / 100, 4).ToString();
                                break;
                            case "6":
                                Press = Math.Round((float)temp / 101325, 4).ToString();
                                break;
                            case "7":
                                Press = Math.Round((float)temp / 9.807, 4).ToString();
                                break;
                            case "8":
                                Press = Math.Round((float)temp / 249.089, 4).ToString();
                                break;
                            case "9":
                                Press = Math.Round((float)temp / 6894.757, 4).ToString();
                                break;
                            case "10":
                                Press = Math.Round((float)temp / 108219.757, 4).ToString();
                                break;
                            case "11":
                                Press = Math.Round((float)temp / 133.322, 4).ToString();
                                break;
                            case "12":
                                Press = Math.Round((float)temp / 3386.388, 4).ToString();
                                break;
                        }
                        // The Press setter reads back the rounded text; the base value stays exact.
                        CalPress = temp;
                    }
                }

                // Notification fires even when the code is unchanged or the text did not parse.
                this.DoNotify("PressUnit");
            }
        }
        /// <summary>
        /// 绝对湿度
        /// </summary>
        public string AbsoluteHumidity
        {
            get
            {
                return absoluteHumidity;
            }
            set
            {
                if (absoluteHumidity != value)
                {
                    double temp = 0;
                    // Code "1" is multiplied by 2.28835 and rounded to four decimals to reach the
                    // code "0" scale.
                    if (double.TryParse(value, out temp))
                    {
                        switch (absoluteHumidityUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = Math.Round(2.28835 * temp, 4);
                                break;
                        }
                        absoluteHumidity = value;
                    }
                    else
                    {
                        absoluteHumidity = "";
                    }
                    // The 0.001 threshold is wider than the four-decimal text written back, so a
                    // computed result shown in either code does not raise the flag.
                    if (Math.Abs(temp - CalAbH) > 0.001)
                    {
                        DewPointIsChange = false;
                        ReHumidityIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = true;
                        PPMIsChange = false;
                        WetIsChange = false;
                        MixRadioIsChange = false;
                        PwIsChange = false;
                        CalAbH = temp;
                    }
                    this.DoNotify("AbsoluteHumidity");
                }
            }
        }
        /// <summary>
        /// 绝对湿度单位
        /// </summary>
        public string AbsoluteHumidityUnit
        {
            get
            {
                return absoluteHumidityUnit;
            }
            set
            {
                if (value != absoluteHumidityUnit)
                {
                    double temp = 0;
                    // Converts the shown text to the code "0" scale with the old code, then
                    // rewrites it; 7.39 switched to code "1" becomes "3.2294". The code stays
                    // unchanged if the text does not parse.
                    if (double.TryParse(AbsoluteHumidity, out temp))
                    {
                        switch (absoluteHumidityUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = Math.Round(2.28835 * temp, 4);
                                break;
                        }
                        absoluteHumidityUnit = value;
                        switch (value)
                        {
                            case "0":
                                AbsoluteHumidity = temp.ToString();
                                break;
                            case "1":
                                AbsoluteHumidity = Math.Round((float)temp / 2.28835, 4).ToString();
                                break;
                        }
                    }
                }

                // Notifies even when the code did not change.
                this.DoNotify("AbsoluteHumidityUnit");
            }
        }
        /// <summary>
        /// 湿度du/ppm
        /// </summary>
        public string PPM
        {
            get
            {
                return ppm;
            }
            set
            {
                if (ppm != value)
                {
                    double temp = 0;
                    // ppm has no unit code, so the parsed number is the base value directly.
                    if (double.TryParse(value, out temp))
                    {
                        ppm = value;
                    }
                    else
                    {
                        // Calppm is zeroed along with the blank text, so with temp also 0 an
                        // unparsable entry never raises PPMIsChange.
                        ppm = "";
                        Calppm = 0;
                    }
                    // The 0.0001 threshold is wider than the half-unit round-off of the
                    // four-decimal text written by CalPPM.
                    if (Math.Abs(temp - Calppm) > 0.0001)
                    {
                        DewPointIsChange = false;
                        ReHumidityIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = true;
                        WetIsChange = false;
                        MixRadioIsChange = false;
                        PwIsChange = false;
                        Calppm = temp;
                    }
                    this.DoNotify("PPM");
                }
            }
        }
        /// <summary>
        /// 浓度du/MP
        /// </summary>
        public string MixingRadio
        {
            get
            {
                return mixingRadio;
            }
            set
            {
                if (value != mixingRadio)
                {
                    double temp = 0;
                    if (double.TryParse(value, out temp))
                    {
                        // Code "1" is divided by 6.99937 to reach the code "0" scale that the
                        // mixing-ratio formulas use.
                        switch (MixingRadioUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)temp / 6.99937;
                                break;
                        }

                        mixingRadio = value;
                    }
                    else
                    {
                        mixingRadio = "";
                    }
                    // The threshold sits above the round-off of the four-decimal text
                    // CalMixingRadio writes, so written-back results raise no flag.
                    if (Math.Abs(temp - CalMixRadio) > 0.0001)
                    {
                        DewPointIsChange = false;
                        ReHumidityIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        WetIsChange = false;
                        MixRadioIsChange = true;
                        PwIsChange = false;
                        CalMixRadio = temp;
                    }
                    this.DoNotify("MixingRadio");
                }
            }
        }
        /// <summary>
        /// 浓度du/MP单位
        /// </summary>
        public string MixingRadioUnit
        {
            get
            {
                return mixingRadioUnit;
            }
            set
            {
                if (value != mixingRadioUnit)
                {
                    double temp = 0;
                    // Reads the stored mixing-ratio text with the old code, converts it to code
                    // "0", then rewrites it; 6.2 switched to code "1" becomes "43.3961".
                    if (double.TryParse(mixingRadio, out temp))
                    {
                        switch (mixingRadioUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)temp / 6.99937;
                                break;
                        }
                        mixingRadioUnit = value;
                        switch (value)
                        {
                            case "0":
                                MixingRadio = temp.ToString("f4");
                                break;
                            case "1":
                                MixingRadio = Math.Round(temp * 6.99937, 4).ToString("f4");
                                break;

                        }
                    }
                }

                this.DoNotify("MixingRadioUnit");
            }
        }
        /// <summary>
        /// 含水量g/m3
        /// </summary>
        public string WaterContent
        {
            get
            {
                return waterContent;
            }
            set
            {
                // Plain pass-through: no parsing, base value or flag is kept for this text.
                waterContent = value;
                this.DoNotify("WaterContent");
            }
        }
        /// <summary>
        /// 含水量g/m3单位
        /// </summary>
        public string WaterContentUnit
        {
            get
            {
                return waterContentUnit;
            }
            set
            {
                if (value != waterContentUnit)
                {
                    double temp = 0;
                    // Code "1" is divided by 0.00169279 and code "2" by 16.9279 to reach code "0",
                    // then the new code multiplies back, rounded to four decimals.
                    if (double.TryParse(waterContent, out temp))
                    {
                        switch (waterContentUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = (float)temp / 0.00169279;
                                break;
                            case "2":
                                temp = (float)temp / 16.9279;
                                break;
                        }

                        switch (value)
                        {
                            case "0":
                                WaterContent = temp.ToString();
                                break;
                            case "1":
                                WaterContent = Math.Round(temp * 0.00169279, 4).ToString();
                                break;
                            case "2":
                                WaterContent = Math.Round(temp * 16.9279, 4).ToString();
                                break;
                        }
                    }
                }

                // The code is updated whether or not the text parsed, unlike the other unit
                // properties, which only switch when their text parses.
                waterContentUnit = value;

                this.DoNotify("WaterContentUnit");
            }
        }
        /// <summary>
        /// 水汽饱和分压，VP
        /// </summary>
        public string VaporPress
        {
            get { return vaporPress; }
            set
            {
                if (value != vaporPress)
                {
                    double temp = 0;
                    // Multiplies the typed number into the CalPress scale by the current
                    // vapour-pressure code, the same factors as Press.
                    if (double.TryParse(value, out temp))
                    {
                        switch (vaporPressUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = temp * 100;
                                break;
                            case "2":
                                temp = temp * 100;
                                break;
                            case "3":
                                temp = temp * 1000;
                                break;
                            case "4":
                                temp = temp * 1000000;
                                break;
                            case "5":
                                temp = temp * 100000;
                                break;
                            case "6":
                                temp = temp * 101325;
                                break;
                            case "7":
                                temp = temp * 9.807;
                                break;
                            case "8":
                                temp = temp * 249.089;
                                break;
                            case "9":
                                temp = temp * 6894.757;
                                break;
                            case "10":
                                temp = temp * 108219.757;
                                break;
                            case "11":
                                temp = temp * 133.322;
                                break;
                            case "12":
                                temp = temp * 3386.388;
                                break;
                        }
                        this.vaporPress = value;
                    }
                    else
                    {
                        this.vaporPress = "";
                    }
                    // The 0.005 threshold compares against Pw in the CalPress scale; above it, the
                    // parsed value replaces Pw and only PwIsChange stays raised.
                    if (Math.Abs(temp - Pw) > 0.005)
                    {
                        ReHumidityIsChange = false;
                        DewPointIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        MixRadioIsChange = false;
                        WetIsChange = false;
                        PwIsChange = true;
                        Pw = temp;
                    }
                }
                // Notifies on every assignment, changed or not.
                this.DoNotify("VaporPress");
            }
        }
        /// <summary>
        /// 水汽饱和分压单位，VP
        /// </summary>
        public string VaporPressUnit
        {
            get { return vaporPressUnit; }
            set
            {
                if (value != vaporPressUnit)
                {
                    // Kept because the first block below overwrites vaporPressUnit before the
                    // saturation pressure is converted.
                    string oldVaporPressUnit = vaporPressUnit;
                    double temp = 0;
                    // Converts the VaporPress text from the old code to the CalPress scale,
                    // switches the code, then rewrites the text in the new code.
                    if (double.TryParse(vaporPress, out temp))
                    {
                        switch (vaporPressUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                temp = temp * 100;
                                break;
                            case "2":
                                temp = temp * 100;
                                break;
                            case "3":
                                temp = temp * 1000;
                                break;
                            case "4":
                                temp = temp * 1000000;
                                break;
                            case "5":
                                temp = temp * 100000;
                                break;
                            case "6":
                                temp = temp * 101325;
                                break;
                            case "7":
                                temp = temp * 9.807;
                                break;
                            case "8":
                                temp = temp * 249.089;
                                break;
                            case "9":
                                temp = temp * 6894.757;
                                break;
                            case "10":
                                temp = temp * 108219.757;
                                break;
                            case "11":
                                temp = temp * 133.322;
                                break;
                            case "12":
                                temp = temp * 3386.388;
                                break;
                        }
                        vaporPressUnit = value;
                        switch (value)
                        {
                            case "0":
                                VaporPress = temp.ToString("f4");
                                break;
                            case "1":
                                VaporPress = Math.Round((float)temp / 100, 4).ToString("f4");
                                break;
                            case "2":
                                VaporPress = Math.Round((float)temp / 100, 4).ToString("f4");
                                break;
                            case "3":
                                VaporPress = Math.Round((float)temp / 1000, 4).ToString("f4");
                                break;
                            case "4":
                                VaporPress = Math.Round((float)temp / 1000 / 1000, 4).ToString("f4");
                                break;
                            case "5":
                                VaporPress = Math.Round((float)temp / 1000 / 100, 4).ToString("f4");
                                break;
                            case "6":
                                VaporPress = Math.Round((float)temp / 101325, 4).ToString("f4");
                                break;
                            case "7":
                                VaporPress = Math.Round((float)temp / 9.807, 4).ToString("f4");
                                break;
                            case "8":
                                VaporPress = Math.Round((float)temp / 249.089, 4).ToString("f4");
                                break;
                            case "9":
                                VaporPress = Math.Round((float)temp / 6894.757, 4).ToString("f4");
                                break;
                            case "10":
                                VaporPress = Math.Round((float)temp / 108219.757, 4).ToString("f4");
                                break;
                            case "11":
                                VaporPress = Math.Round((float)temp / 133.322, 4).ToString("f4");
                                break;
                            case "12":
                                VaporPress = Math.Round((float)temp / 3386.388, 4).ToString("f4");
                                break;
                        }
                        // The VaporPress setter reads back the rounded text; Pw stays exact.
                        Pw = temp;
                    }
                    // SaturationVaporPress is rescaled the same way from the old code; this block
                    // also sets the code, so the switch takes effect when only the saturation text
                    // parses, and not at all when neither text parses.
                    double tempp = 0;
                    if (double.TryParse(saturationVaporPress, out tempp))
                    {
                        switch (oldVaporPressUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                tempp = tempp * 100;
                                break;
                            case "2":
                                tempp = tempp * 100;
                                break;
                            case "3":
                                tempp = tempp * 1000;
                                break;
                            case "4":
                                tempp = tempp * 1000000;
                                break;
                            case "5":
                                tempp = tempp * 100000;
                                break;
                            case "6":
                                tempp = tempp * 101325;
                                break;
                            case "7":
                                tempp = tempp * 9.807;
                                break;
                            case "8":
                                tempp = tempp * 249.089;
                                break;
                            case "9":
                                tempp = tempp * 6894.757;
                                break;
                            case "10":
                                tempp = tempp * 108219.757;
                                break;
                            case "11":
                                tempp = tempp * 133.322;
                                break;
                            case "12":
                                tempp = tempp * 3386.388;
                                break;
                        }
                        vaporPressUnit = value;
                        switch (value)
                        {
                            case "0":
                                SaturationVaporPress = tempp.ToString("f4");
                                break;
                            case "1":
                                SaturationVaporPress = Math.Round((float)tempp / 100, 4).ToString("f4");
                                break;
                            case "2":
                                SaturationVaporPress = Math.Round((float)tempp / 100, 4).ToString("f4");
                                break;
                            case "3":
                                SaturationVaporPress = Math.Round((float)tempp / 1000, 4).ToString("f4");
                                break;
                            case "4":
                                SaturationVaporPress = Math.Round((float)tempp / 1000 / 1000, 4).ToString("f4");
                                break;
                            case "5":
                                SaturationVaporPress = Math.Round((float)tempp / 1000 / 100, 4).ToString("f4");
                                break;
                            case "6":
                                SaturationVaporPress = Math.Round((float)tempp / 101325, 4).ToString("f4");
                                break;
                            case "7":
                                SaturationVaporPress = Math.Round((float)tempp / 9.807, 4).ToString("f4");
                                break;
                            case "8":
                                SaturationVaporPress = Math.Round((float)tempp / 249.089, 4).ToString("f4");
                                break;
                            case "9":
                                SaturationVaporPress = Math.Round((float)tempp / 6894.757, 4).ToString("f4");
                                break;
                            case "10":
                                SaturationVaporPress = Math.Round((float)tempp / 108219.757, 4).ToString("f4");
                                break;
                            case "11":
                                SaturationVaporPress = Math.Round((float)tempp / 133.322, 4).ToString("f4");
                                break;
                            case "12":
                                SaturationVaporPress = Math.Round((float)tempp / 3386.388, 4).ToString("f4");
                                break;
                        }
                    }
                }
                this.DoNotify("VaporPressUnit");
            }
        }
        /// <summary>
        /// WMO的Tw与RH对应
        /// </summary>
        public string WetBulb
        {
            get
            {
                return wetBulb;
            }
            set
            {
                // Like RelativeHumidity, the text is always stored, and only a numeric change
                // beyond 0.0001 from CalWet raises the flag.
                double temp = 0;
                if (double.TryParse(value, out temp))
                {
                    if (Math.Abs(temp - CalWet) > 0.0001)
                    {
                        ReHumidityIsChange = false;
                        DewPointIsChange = false;
                        FrostPointIsChange = false;
                        AbHumidityIsChange = false;
                        PPMIsChange = false;
                        MixRadioIsChange = false;
                        WetIsChange = true;
                        PwIsChange = false;
                        CalWet = temp;
                    }
                }
                wetBulb = value;
                this.DoNotify("WetBulb");
            }
        }
        /// <summary>
        /// 饱和水汽分压
        /// </summary>
        public string SaturationVaporPress
        {
            get
            {
                return saturationVaporPress;
            }
            set
            {
                // Display-only: written by CalCommand_DoExecute and VaporPressUnit and parsed back
                // only for unit conversion.
                saturationVaporPress = value;
                this.DoNotify("SaturationVaporPress");
            }
        }
        #endregion

        #region WMO方法
        /// <summary>
        ///获取水汽饱和分压
        /// </summary>
        /// <param name="temp">温度</param>
        /// <returns>水汽饱和分压</returns>
        private double Ewsi(double temp)
        {
            // Picks the water expression above 0 °C and the ice expression at or below it, the
            // same as Ews and Eis, and rounds the result to four decimals; the result is in the
            // CalPress scale divided by 100.
            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;
            if (temp > 0)
            {
                temp = temp + 273.15;
                a = -6096.9385 * (1 / temp);
                b = 21.2409642;
                c = -2.711193E-02 * temp;
                d = 1.673952E-05 * (temp * temp);
                e = 2.433502 * Math.Log(temp);
            }
            else
            {
                temp = temp + 273.15;
                a = -6.0245282E+03 * (1 / temp);
                b = 29.32707;
                c = 1.0613868E-02 * temp;
                d = -1.3198825E-05 * (temp * temp);
                e = -0.49382577 * Math.Log(temp);
            }
            // Rounding to four decimals makes this a step function at the finest level, which
            // bounds how closely CalDewPoint and CalFrostPoint can match their target.
            return Math.Round(Math.Exp(a + b + c + d + e) / 100, 4);
        }

        /// <summary>
        /// Saturation pressure over water from a fit in kelvin, exp(a/T + b + c·T + d·T² + e·ln T),
        /// divided by 100; at 23 °C it gives about 28.11, which Pws later scales back by 100.
        /// </summary>
        private double Ews(double temp)
        {
            temp = temp + 273.15;
            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;
            a = -6096.9385 * (1 / temp);
            b = 21.2409642;
            c = -2.711193E-02 * temp;
            d = 1.673952E-05 * (temp * temp);
            e = 2.433502 * Math.Log(temp);
            return Math.Exp(a + b + c + d + e) / 100;
        }

        /// <summary>
        /// Same form as Ews with the ice coefficients, also divided by 100; ApproximatingFP and
        /// FPToPw reach it through CalPis.
        /// </summary>
        private double Eis(double temp)
        {
            temp = temp + 273.15;
            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;
            a = -6.0245282E+03 * (1 / temp);
            b = 29.32707;
            c = 1.0613868E-02 * temp;
            d = -1.3198825E-05 * (temp * temp);
            e = -0.49382577 * Math.Log(temp);
            return Math.Exp(a + b + c + d + e) / 100;
        }

        /// <summary>
        /// Ews multiplied by Factor at the current CalPress; the result stays in the Ews scale, so
        /// callers multiply by 100, or ApproximatingDP multiplies its ratio by 10000.
        /// </summary>
        private double CalPws(double temp)
        {
            double ew = Ews(temp);
            return ew * Factor(temp, CalPress, ew);
        }

        /// <summary>
        /// Eis multiplied by Factor at the current CalPress, in the same scale as Eis.
        /// </summary>
        private double CalPis(double temp)
        {
            double ei = Eis(temp);
            return ei * Factor(temp, CalPress, ei);
        }

        /// <summary>
        /// Enhancement factor at least 1 for the vapour pressure in a gas mixture. It returns 1
        /// when the pressure passed in, divided by 100, exceeds 20000, for gas codes other than "0"
        /// and "6", and for temperatures outside −100 to 100 °C.
        /// </summary>
        private double Factor(double temp, double press, double pws)
        {
            double f = 0;
            // press is in the CalPress scale; dividing by 100 puts it in the same scale as Ews and
            // Eis.
            if (press / 100 > 20000)
            {
                return 1;
            }
            if (GasType != "0" && GasType != "6")
            {
                return 1;
            }
            bool isice = false;
            // Below 0 °C the ice saturation value is used; from 0 to 100 °C the water value, and
            // isice is set true so Alpha and Beta take their o1 and tw coefficient sets.
            if (temp >= -100 && temp < 0)
            {
                f = Eis(temp);
            }
            else if (temp >= 0 && temp <= 100)
            {
                f = Ews(temp);
                isice = true;
            }
            else
            {
                return 1;
            }
            // r = α·(1 − f/P) + β·(P/f − 1), with f and P in the same scale. At 23 °C and 101325,
            // α ≈ 0.00127 and β ≈ 8.0e−5, so r ≈ 0.00124 + 0.0028 ≈ 0.0041 and the factor is about
            // 1.004.
            double r = Alpha(temp, isice) * (1 - f / (press / 100)) + Beta(temp, isice) * (press / (f * 100) - 1);
            double v = Math.Exp(r);
            // Results below 1 are clamped, so the enhancement never lowers the saturation
            // pressure.
            if (v < 1)
            {
                return 1;
            }
            else
            {
                return v;
            }
        }

        /// <summary>
        /// Cubic polynomial o[0] + o[1]·t + o[2]·t² + o[3]·t³ in Celsius, o1 when isice is true and
        /// o2 otherwise; at 23 °C with o1 it is about 0.00127.
        /// </summary>
        private double Alpha(double temp, bool isice)
        {
            double[] o1 = new double[] { 0.000353624, 2.9328363E-05, 2.6168979E-07, 8.5813609E-09 };
            double[] o2 = new double[] { 0.000364449, 2.9367585E-05, 4.8874766E-07, 4.3669918E-09 };
            double result = 0;
            if (isice)
            {
                for (int i = 0; i < o1.Length; i++)
                {
                    result = result + Math.Pow(temp, i) * o1[i];
                    Console.WriteLine(result);
                }
            }
            else
            {
                for (int i = 0; i < o2.Length; i++)
                {
                    result = result + Math.Pow(temp, i) * o2[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Exponential of a cubic polynomial in Celsius, tw when isice is true and tx otherwise.
        /// </summary>
        private double Beta(double temp, bool isice)
        {
            double[] tw = new double[] { -10.7588, 0.063268134, -0.00025368934, 6.3405286E-07 };
            double[] tx = new double[] { -10.7271, 0.076215115, -0.00017490155, 2.4668279E-06 };
            double result = 0;
            if (isice)
            {
                for (int i = 0; i < tw.Length; i++)
                {
                    result = result + Math.Pow(temp, i) * tw[i];
                }
            }
            else
            {
                for (int i = 0; i < tx.Length; i++)
                {
                    result = result + Math.Pow(temp, i) * tx[i];
                }
            }
            // At 23 °C the tw polynomial is about −9.43, so the result is about 8.0e−5.
            double t = Math.Exp(result);
            return t;
        }

        /// <summary>
        /// Takes vapour pressure in the CalPress scale, stores relative humidity in percent and
        /// shows both texts; every non-relative-humidity branch goes through here, and the later
        /// helpers parse the RelativeHumidity text it writes.
        /// </summary>
        private void CalRH(double Pw)
        {
            // Pws must be non-zero here; with Pw 1411.35 and Pws 2822.7 this gives 50.
            CalReH = Pw / Pws * 100;
            // The setter compares the four-decimal text with CalReH by exact inequality, so
            // rounding generally leaves ReHumidityIsChange raised and CalReH holding the rounded
            // value.
            RelativeHumidity = CalReH.ToString("f4");
            switch (VaporPressUnit)
            {
                // Same unit scaling as the other vapour-pressure displays; the VaporPress setter
                // may store the re-parsed text into Pw when it differs by more than 0.005.
                case "0":
                    VaporPress = Pw.ToString("f4");
                    break;
                case "1":
                    VaporPress = Math.Round((float)Pw / 100, 4).ToString("f4");
                    break;
                case "2":
                    VaporPress = Math.Round((float)Pw / 100, 4).ToString("f4");
                    break;
                case "3":
                    VaporPress = Math.Round((float)Pw / 1000, 4).ToString("f4");
                    break;
                case "4":
                    VaporPress = Math.Round((float)Pw / 1000 / 1000, 4).ToString("f4");
                    break;
                case "5":
                    VaporPress = Math.Round((float)Pw / 1000 / 100, 4).ToString("f4");
                    break;
                case "6":
                    VaporPress = Math.Round((float)Pw / 101325, 4).ToString("f4");
                    break;
                case "7":
                    VaporPress = Math.Round((float)Pw / 9.807, 4).ToString("f4");
                    break;
                case "8":
                    VaporPress = Math.Round((float)Pw / 249.089, 4).ToString("f4");
                    break;
                case "9":
                    VaporPress = Math.Round((float)Pw / 6894.757, 4).ToString("f4");
                    break;
                case "10":
                    VaporPress = Math.Round((float)Pw / 108219.757, 4).ToString("f4");
                    break;
                case "11":
                    VaporPress = Math.Round((float)Pw / 133.322, 4).ToString("f4");
                    break;
                case "12":
                    VaporPress = Math.Round((float)Pw / 3386.388, 4).ToString("f4");
                    break;
            }
        }

        /// <summary>
        /// 计算露点
        /// </summary>
        /// <param name="temp">温度</param>
        /// <param name="rh">相对湿度</param>
        /// <returns>露点</returns>
        private double CalDewPoint(double temp, double rh)
        {
            // Target pressure is the rounded saturation value at the starting temperature scaled
            // by rh percent; the search then moves temp until Ewsi(temp) meets it.
            double temp1 = Ewsi(temp) * rh / 100;
            double factor = 200;//增减因子
            // factor goes −20, 2, −0.2, 0.02 and so on for ten passes; each pass steps temp by
            // factor while the sign test fails, so it overshoots down, then back up, refining to a
            // last step of 2e−8.
            for (int i = 0; i < 10; i++)
            {
                factor = factor / -10;
                while ((Ewsi(temp) - temp1) * factor < 0)
                {
                    temp = temp + factor;
                }
            }
            return temp;
        }
        /// <summary>
        /// 计算霜点
        /// </summary>
        /// <param name="temp">温度</param>
        /// <param name="rh">相对湿度</param>
        /// <returns>霜点</returns>
        private double CalFrostPoint(double temp, double rh)
        {
            // Same target and alternating step search as CalDewPoint, with the same Ewsi function,
            // so both return the same temperature for the same inputs.
            double temp1 = Ewsi(temp) * rh / 100;
            double factor = 200;//增减因子
            for (int i = 0; i < 10; i++)
            {
                factor = factor / -10;
                while ((Ewsi(temp) - temp1) * factor < 0)
                {
                    temp = temp + factor;
                }
            }
            return temp;
        }

        /// <summary>
        /// Absolute humidity from the ideal-gas law, Pw·M/(R·T), with Pw rebuilt from Pws and the
        /// RelativeHumidity text.
        /// </summary>
        private void CalAbHumidity()
        {
            double r = 8.3145;
            // RelativeHumidity must hold a number; empty text makes double.Parse throw, so
            // relative humidity has to be set before this helper runs.
            double Pw = Pws * double.Parse(RelativeHumidity) / 100;
            // With Pw about 1411.35 at 23 °C: 1411.35 × 18.0154 / (8.3145 × 296.15) ≈ 10.326.
            CalAbH = Pw * H2OMolarMass / (r * (CalTemp + 273.15));
            switch (AbsoluteHumidityUnit)
            {
                case "0":
                    AbsoluteHumidity = CalAbH.ToString("f4");
                    break;
                case "1":
                    // Code "1" divides by 2.28835, the same factor the AbsoluteHumidity setter
                    // multiplies by.
                    AbsoluteHumidity = Math.Round((float)CalAbH / 2.28835, 4).ToString("f4");
                    break;
            }
        }

        private void CalMixingRadio(double press)
        {
            // Ratio of water to carrier-gas molar mass times 1000; for air 18.0154 / 28.96443 ×
            // 1000 ≈ 621.98.
            double f = H2OMolarMass / CalGassMolarMass * 1000;
            double Pw = Pws * double.Parse(RelativeHumidity) / 100;
            // With Pw 1411.35 and 101325: 621.98 × 1411.35 / 99913.65 ≈ 8.786; the same ratio f
            // reappears in MixRadioToPw.
            CalMixRadio = (f * Pw) / (press - Pw);
            switch (MixingRadioUnit)
            {
                case "0":
                    MixingRadio = CalMixRadio.ToString("f4");
                    break;
                case "1":
                    MixingRadio = Math.Round(CalMixRadio * 6.99937, 4).ToString("f4");
                    break;
            }
        }

        private void CalPPM(double press)
        {
            // Parses the RelativeHumidity text like the other helpers, so it must hold a number.
            double Pw = Pws * double.Parse(RelativeHumidity) / 100;
            // Vapour pressure over the dry-gas pressure, times one million; 1411.35 / 99913.65 ×
            // 10⁶ ≈ 14126.
            Calppm = Pw / (press - Pw) * Math.Pow(10, 6);
            PPM = Calppm.ToString("f4");
        }

        /// <summary>
        /// Searches for the dew point by halving an interval until CalPws there matches the target
        /// relative humidity.
        /// </summary>
        private void ApproximatingDP()
        {
            // maxT is the lower end and minT the upper end of the interval; results are confined
            // to −100 °C up to CalTemp + 5.
            double maxT = -100;
            double minT = this.CalTemp + 5;
            double tempT = (maxT + minT) / 2;
            double calRH = double.Parse(RelativeHumidity);
            double currentRH = 0;
            double currentFp = 0;
            while (true)
            {
                if (Math.Abs(maxT - minT) < 0.00001)
                {
                    break;
                }
                // Uses the water formula with enhancement at every candidate, including those
                // below 0 °C.
                currentFp = CalPws(tempT);
                // CalPws is in the Ews scale and Pws in the CalPress scale, so ×10000 covers both
                // the ×100 scale and the percent.
                currentRH = currentFp / Pws * 10000;
                // Saturation pressure rises with temperature, so a candidate giving too low a
                // humidity raises the lower end; about 24 halvings bring the interval under
                // 0.00001.
                if (currentRH < calRH)
                {
                    maxT = tempT;
                }
                else
                {
                    minT = tempT;
                }
                tempT = (maxT + minT) / 2;
            }
            // Setting CalDP before DewPoint lets the setter see a difference under 0.01 and leave
            // its flag down.
            this.CalDP = tempT;
            switch (DewPointUnit)
            {
                case "0":
                    DewPoint = CalDP.ToString("f2");
                    break;
                case "1":
                    DewPoint = (CalDP * 9 / 5 + 32).ToString("f2");
                    break;
                case "2":
                    DewPoint = (CalDP + 273.15).ToString("f2");
                    break;
            }
        }

        private void ApproximatingFP()
        {
            // The frost point is searched only from −100 to 0 °C; when the vapour pressure exceeds
            // the ice value at 0 °C the search settles at 0.
            double maxT = -100;
            double minT = 0;
            double tempT = (maxT + minT) / 2;

            // Ice saturation pressure at the ambient temperature, in the Ews scale, used only as a
            // common reference.
            double Pis = CalPis(CalTemp);
            // Pws·RH/100 is Pw in the CalPress scale, so dividing by Pis in the Ews scale gives Pw
            // as a percent of Pis.
            double calRH = Pws * double.Parse(RelativeHumidity) / Pis / 100;
            double currentRH = 0;
            while (true)
            {
                if (Math.Abs(maxT - minT) < 0.000001)
                {
                    break;
                }
                double PisT = CalPis(tempT);
                // Percent of the same reference, so the comparison finds where CalPis(tempT)
                // equals Pw; about 27 halvings reach the 0.000001 width.
                currentRH = PisT / Pis * 100;
                if (currentRH < calRH)
                {
                    maxT = tempT;
                }
                else
                {
                    minT = tempT;
                }
                tempT = (maxT + minT) / 2;
            }
            // CalFP is set first so the FrostPoint setter sees no change beyond 0.01.
            this.CalFP = tempT;
            switch (FrostPointUnit)
            {
                case "0":
                    FrostPoint = CalFP.ToString("f2");
                    break;
                case "1":
                    FrostPoint = (CalFP * 9 / 5 + 32).ToString("f2");
                    break;
                case "2":
                    FrostPoint = (CalFP + 273.15).ToString("f2");
                    break;
            }
        }

        /// <summary>
        /// Searches for the wet-bulb temperature whose psychrometric vapour pressure from TwToPw
        /// matches the current relative humidity, over −100 °C up to CalTemp + 5.
        /// </summary>
        private void ApproximatingWB()
        {
            double maxT = -100;
            double minT = this.CalTemp + 5;
            double tempT = (maxT + minT) / 2;
            double calRH = double.Parse(RelativeHumidity);
            double currentRH = 0;
            double currentPw = 0;
            while (true)
            {
                // The coarser 0.0005 width takes about 18 halvings from the initial 128 °C span.
                if (Math.Abs(maxT - minT) < 0.0005)
                {
                    break;
                }
                currentPw = TwToPw(tempT, CalTemp, CalPress);
                // TwToPw is in the Ews scale; one factor 100 restores the CalPress scale and the
                // other makes a percent.
                currentRH = currentPw / Pws * 100 * 100;
                if (currentRH < calRH)
                {
                    maxT = tempT;
                }
                else
                {
                    minT = tempT;
                }
                tempT = (maxT + minT) / 2;
            }
            // CalWet is set before the text so the WetBulb setter sees a difference under 0.0001
            // and raises no flag.
            this.CalWet = tempT;
            WetBulb = CalWet.ToString("f4");
        }

        /// <summary>
        /// Writes the field Pw, unlike the other converters, which pass a local value to CalRH.
        /// </summary>
        private void DPToPw()
        {
            Pw = CalPws(CalDP) * 100;
            CalRH(Pw);
        }

        private void FPToPw()
        {
            // Frost points at or above 0 use the water formula and those below use the ice
            // formula, both in the Ews scale, hence the ×100 passed to CalRH.
            double pw1 = 0;
            if (CalFP >= 0)
            {
                pw1 = CalPws(CalFP);
            }
            else
            {
                pw1 = CalPis(CalFP);
            }
            CalRH(pw1 * 100);
        }

        private void AbHToPw()
        {
            // Inverse of CalAbHumidity: 10.326 × 8.3145 × 296.15 / 18.0154 ≈ 1411.3 in the
            // CalPress scale.
            double Pw = CalAbH * 8.3145 * (CalTemp + 273.15) / H2OMolarMass;
            CalRH(Pw);
        }

        private void PPMToPw()
        {
            // Inverse of CalPPM: 14126 × 101325 / (10⁶ + 14126) ≈ 1411.4.
            double Pw = Calppm * CalPress / (Math.Pow(10, 6) + Calppm);
            CalRH(Pw);
        }

        private void MixRadioToPw()
        {
            // 18015.4 / molar mass equals the ratio f in CalMixingRadio, so this inverts that
            // formula: Pw = r·P / (f + r).
            double Pw = (CalMixRadio * CalPress) / (18015.4 / CalGassMolarMass + CalMixRadio);
            CalRH(Pw);
        }

        private double TwToPw(double tw, double temp, double press)
        {
            // Saturation pressure at the wet-bulb temperature minus the psychrometer term, all in
            // the Ews scale, with pressure taken from CalPress. For tw 20 and temp 25 at 101325
            // the term is 1013.25 × 0.000662 × 5 × 1.023 ≈ 3.43.
            double result = CalPws(tw) - CalPress / 100 * WMOConstantA * (temp - tw) * (1 + WMOConstantB * tw);
            // Negative results are floored at 0, so very dry or cold combinations yield zero
            // vapour pressure.
            return result > 0 ? result : 0;
        }
        #endregion
    }
}
