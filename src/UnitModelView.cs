/*
 * Shared holder of the selected temperature and pressure unit codes, reached through a lazily
 * created static instance. Every assignment notifies bindings and then raises the matching event
 * with the new code, even when the value did not change. Any subscriber with an Action<string>
 * method, such as TempUcModelView's unit-change methods, can then re-express its own values.
 */
using MiteBex.Common;
using System;

namespace MiteBex
{
    /// <summary>
    /// 转换单位
    /// </summary>
    public class UnitModelView : NotifyBase
    {
        /// <summary>
        /// 绑定温度储存
        /// </summary>
        public static UnitModelView unitModelView;



        public static UnitModelView GetTempUnitModelView()
        {
            // Created on the first call; the public static field can also be read or replaced
            // directly.
            if (unitModelView == null)
            {
                unitModelView = new UnitModelView();
            }
            return unitModelView;
        }

        /// <summary>
        /// The defaults "2" and "0" match TempUcModelView's starting codes.
        /// </summary>
        private string pressUnit = "2";

        /// <summary>
        /// 压力单位
        /// </summary>
        public string PressUnit
        {
            get => pressUnit;
            set
            {
                pressUnit = value;
                DoNotify("PressUnit");

                PressUnitChange?.Invoke(value);
            }
        }

        private string tempUnit = "0";

        /// <summary>
        /// 温度单位
        /// </summary>
        public string TempUnit
        {
            get => tempUnit;
            set
            {
                tempUnit = value;
                DoNotify("TempUnit");

                TempUnitChange?.Invoke(value);
            }
        }

        /// <summary>
        /// 温度单位改变事件
        /// </summary>
        public event Action<string> TempUnitChange;
        /// <summary>
        /// 单位改变
        /// </summary>
        public event Action<string> PressUnitChange;

    }
}
