/*
 * Abstract sensor record that holds the bus address and the last temperature, pressure and density
 * reading with its capture time. It also declares the three serial operations that a concrete
 * sensor type implements against a ComPort; implementations fill these properties as a side effect
 * of GetAddr, SetAddr and GetValue.
 */
using MiteBex.Common;

namespace MiteBex
{
    /// <summary>
    /// 表计对象实体类
    /// </summary>
    public abstract class GageEntity
    {
        public int SlaveID
        {
            set;
            get;
        }

        /// <summary>
        /// 压力
        /// </summary>
        public float PressValue
        {
            set;
            get;
        }
        /// <summary>
        /// 温度
        /// </summary>
        public float TempValue
        {
            set;
            get;
        }
        /// <summary>
        /// 密度
        /// </summary>
        public float DensityValue
        {
            set;
            get;
        }
        /// <summary>
        /// 采集时间
        /// </summary>
        public string ColDateTime
        {
            // Kept as formatted text rather than a DateTime; the shown implementation writes local
            // time as yyyy-MM-dd HH:mm:ss.
            set;
            get;
        }

        /// <summary>
        /// 获取当前设备的addr
        /// </summary>
        /// <param name="comPort"></param>
        public abstract bool GetAddr(ComPort comPort, int addr = 0);


        /// <summary>
        /// 设置addr
        /// </summary>
        /// <param name="comPort"></param>
        /// <returns></returns>
        public abstract bool SetAddr(ComPort comPort, int oldAddr, int newAddr);

        /// <summary>
        /// 获取指定设备的温度压力及密度随补偿值而变化的数据
        /// </summary>
        /// <param name="comPort"></param>
        public abstract GageEntity GetValue(ComPort comPort, int addr);
    }
}
