/*
 * Modbus CRC-16 (reflected polynomial 0xA001, start value 0xFFFF) over a whole frame or over its
 * first len bytes, returned as the two bytes that end a frame: low byte first.
 */
namespace MiteBex.Common
{
    /// <summary>
    /// CRC校验
    /// </summary>
    public class CRCheck
    {
        /// <summary>
        /// 计算整帧的CRC16，低位在前
        /// </summary>
        public static byte[] CRC16LowHigh(byte[] data)
        {
            return CRC16LowHigh(data, data.Length);
        }

        /// <summary>
        /// 计算前len个字节的CRC16，低位在前
        /// </summary>
        public static byte[] CRC16LowHigh(byte[] data, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }
    }
}
