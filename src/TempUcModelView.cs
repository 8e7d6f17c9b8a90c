/*
 * Holds the temperature and pressure shown on a settings page as text in the selected display
 * unit, and rewrites that text when the unit changes. Pressure is brought to the unit coded "2" so
 * that CalPress always holds a base-unit value; a real change of that value sets PressIsChange and
 * raises PressChangeEvent. Changing PressUnit rewrites Press in the new unit, which re-enters the
 * Press setter, where the same base value normally raises no event; text that is not a number is
 * kept and raises none. TempUnit rewrites Temp between
 * codes "0", "1" and "2" using Celsius, Fahrenheit and Kelvin formulas.
 */
using MiteBex.Common;
using System;

namespace MiteBex
{
    /// <summary>
    /// 设置页面温度数据
    /// </summary>
    public class TempUcModelView : NotifyBase
    {
        /// <summary>
        /// 温度压力变化事件
        /// </summary>
        public event Action<TempUcModelView> PressChangeEvent;

        public bool PressIsChange = false;

        /// <summary>
        /// Base-unit pressure from the last change that raised PressChangeEvent; starts at 0.
        /// </summary>
        public double CalPress;

        private string temp = "20";

        private bool isUnitChange = false;

        /// <summary>
        /// 温度
        /// </summary>
        public string Temp
        {
            get => temp;
            set
            {
                temp = value;

                DoNotify("Temp");
            }
        }

        private string press;
        /// <summary>
        /// 压力
        /// </summary>
        public string Press
        {
            get => press;
            set
            {
                if (press != value)
                {
                    double valuepress = 0;
                    if (double.TryParse(value, out valuepress)) //把当前的压力值转化为double
                    {
                        // Example: under unit "1" the text "6" becomes 0.6, and under unit "0" the
                        // text "600000" also becomes 0.6.
                        switch (pressUnit)    //根据当前的压力单位统一换算成专业单位进行处理
                        {
                            case "0":
                                valuepress /= 1000 * 1000;
                                break;
                            case "1":
                                valuepress /= 10;
                                break;
                            case "2":
                                break;
                        }
                        press = value;
                    }
                    else
                    {
                        //传感器存在液化的情况，液化值直接显示为液化
                        if (value == "液化")
                        {
                            press = value;

                        }
                        else
                        {
                            press = "";
                        }
                    }
                    //处理压力值变化
                    if (Math.Abs(valuepress - CalPress) > 0.00005 && value!= "液化") 
                    {
                        PressIsChange = true;
                        PressChangeEvent?.Invoke(this);
                        CalPress = valuepress;
                    }

                  DoNotify("Press");
                }

            }
        }
        /// <summary>
        /// 压力单位
        /// </summary>
        private string pressUnit = "2";
        public string PressUnit
        {
            get => pressUnit;
            set
            {
                if (value != pressUnit)
                {
                    isUnitChange = true;
                    double valuepress = 0;
                    // The current text is converted back to the base unit using the old unit,
                    // while pressUnit still holds it.
                    if (double.TryParse(press, out valuepress))
                    {
                        switch (pressUnit)
                        {
                            case "0":
                                valuepress /= 1000 * 1000;
                                break;
                            case "1":
                                valuepress /= 10;
                                break;
                            case "2":
                                break;
                        }
                    }
                    else
                    {
                        // Text that is not a number ("液化", or empty) stays as it is.
                        pressUnit = value;
                        return;
                    }
                    // pressUnit must change before Press is assigned, because the Press setter
                    // divides by the current unit; in this order the new text maps back to the
                    // same base value. Example: "0.6" under "2" switched to "1" becomes "6", which
                    // the setter reads back as 0.6.
                    pressUnit = value;
                    // Results pass through float and are rounded to four decimals, while unit "2"
                    // is written unrounded.
                    switch (value)
                    {
                        case "0":
                            Press = Math.Round((float)valuepress * 1000f * 1000f, 4).ToString();
                            break;
                        case "1":
                            Press = Math.Round((float)valuepress * 10f, 4).ToString();
                            break;
                        case "2":
                            Press = valuepress.ToString();
                            break;
                    }
                }

            }
        }
        /// <summary>
        /// 温度单位
        /// </summary>
        /// 
        private string tempUnit = "0";
        public string TempUnit
        {
            get => tempUnit;
            set
            {
                if (value != tempUnit)
                {
                    double valuetemp = 0;
                    // Unparsable text leaves valuetemp at 0, so the field is rewritten as that
                    // unit's value for 0 °C, such as "32.00" under code "1".
                    if (double.TryParse(Temp, out valuetemp))
                    {
                        // Old-unit text is first brought to Celsius: code "1" by (F - 32) × 5/9,
                        // code "2" by subtracting 273.15.
                        switch (tempUnit)
                        {
                            case "0":
                                break;
                            case "1":
                                valuetemp = (float)(valuetemp - 32) * 5f / 9f;
                                break;
                            case "2":
                                valuetemp -= 273.15;
                                break;
                        }
                    }
                    // Output always has two decimals. Example: 20 under "0" switched to "1" gives
                    // 20 × 9/5 + 32 = "68.00".
                    tempUnit = value;
                    switch (value)
                    {
                        case "0":
                            Temp = valuetemp.ToString("f2");
                            break;
                        case "1":
                            Temp = (valuetemp * 9d / 5d + 32).ToString("f2");
                            break;
                        case "2":
                            Temp = (valuetemp + 273.15).ToString("f2");
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// 温度单位变化
        /// </summary>
        public void TempUnitChange(string unit)
        {
            // These wrappers take a unit code string, which matches the Action<string> signature
            // of UnitModelView's change events.
            TempUnit = unit;
        }

        /// <summary>
        /// 压力单位变化
        /// </summary>
        public void PressUnitChange(string unit)
        {
            PressUnit = unit;
        }
    }
}
