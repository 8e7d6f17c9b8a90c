/*
 * Sends request frames through CommTool.ComSend and trusts a reply only when its last two bytes
 * match CRCheck.CRC16LowHigh computed over the rest. GetAddr and SetAddr update SlaveID. GetValue
 * decodes temperature, pressure and density into the inherited properties and returns a copy of
 * this instance, so that each reading stays a row of its own, or null when no valid reply arrives.
 */
using MiteBex.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteBex
{
    /// <summary>
    /// sf6传感器对象
    /// </summary>
    public class LoraEntity : GageEntity
    {

        /// <summary>
        /// 获取地址
        /// </summary>
        /// <param name="comPort"></param>
        /// <returns></returns>
        public override bool GetAddr(ComPort comPort, int addr = 0)
        {
            List<byte> list = new List<byte>();
            // The query is a fixed frame with its check bytes already included, so no CRC is
            // computed here.
            list.AddRange(new byte[] { 0x00, 0x04, 0xff, 0x00, 0x00, 0x01, 0x00, 0x0f });

            // receiveData is preallocated to the reply's length and passed by reference; after the
            // call it holds the reply, and null or an empty array counts as no answer.
            byte[] receiveData = new byte[7];
            CommTool.ComSend(comPort, list.ToArray(), ref receiveData, true);
            if (receiveData != null && receiveData.Length != 0)
            {
                var bt = CRCheck.CRC16LowHigh(receiveData, receiveData.Length - 2);
                if (bt[0] == receiveData[receiveData.Length - 2] && bt[1] == receiveData[receiveData.Length - 1])
                {
                    // The answering device's address is taken from the reply's first byte.
                    SlaveID = receiveData[0];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="comPort"></param>
        /// <returns></returns>
        public override GageEntity GetValue(ComPort comPort, int addr)
        {
            List<byte> list = new List<byte>();
            // The target address byte leads the frame, and the two CRC bytes are appended after
            // the six header bytes.
            list.AddRange(new byte[] { (byte)addr, 0x04, 0x00, 0x00, 0x00, 0x03 });

            var bt = CRCheck.CRC16LowHigh(list.ToArray());
            list.AddRange(bt);

            // The 11-byte reply holds data at indexes 3 to 8, and the CRC sits at 9 and 10.
            byte[] receiveData = new byte[11];
            CommTool.ComSend(comPort, list.ToArray(), ref receiveData, true);
            if (receiveData != null && receiveData.Length != 0)
            {
                bt = CRCheck.CRC16LowHigh(receiveData, receiveData.Length - 2);
                if (bt[0] == receiveData[receiveData.Length - 2] && bt[1] == receiveData[receiveData.Length - 1])
                {
                    //根据数据获取数据

                    //取正负值
                    if ((receiveData[3] > 0x7F))
                    {
                        // Bytes 3 and 4 form a big-endian 16-bit value; a high byte above 0x7F
                        // marks a negative number, so 65536 is subtracted. Example: 0xFF 0x38 is
                        // 65336, minus 65536 gives -200, stored as -2.00.
                        TempValue = ((((receiveData[3] & 0xFF) << 8) | receiveData[4]) - 65535 - 1) / 100f;
                    }
                    else
                    {
                        TempValue = (((receiveData[3] & 0xFF) << 8) | receiveData[4]) / 100f;
                    }

                    // Pressure and density are unsigned big-endian words scaled by 1/10000.
                    // Example: 0x17 0x70 is 6000, giving 0.6.
                    PressValue = ((receiveData[5]) << 8 | (receiveData[6])) / 10000f;
                    DensityValue = ((receiveData[7]) << 8 | (receiveData[8])) / 10000f;
                    ColDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    return (GageEntity)MemberwiseClone();
                }
            }
            return null;
        }


        /// <summary>
        /// 设置地址
        /// </summary>
        /// <param name="comPort"></param>
        /// <returns></returns>
        public override bool SetAddr(ComPort comPort, int oldAddr, int newAddr)
        {
            List<byte> list = new List<byte>();
            list.AddRange(new byte[] { (byte)oldAddr, 0x06, 0xff, 0x00, 0x00, (byte)newAddr });

            var bt = CRCheck.CRC16LowHigh(list.ToArray());
            list.AddRange(bt);

            byte[] receiveData = new byte[8];
            CommTool.ComSend(comPort, list.ToArray(), ref receiveData, true);
            if (receiveData != null && receiveData.Length != 0)
            {
                // On a valid reply SlaveID comes from reply byte 5; a bad CRC or no reply resets
                // it to 0.
                bt = CRCheck.CRC16LowHigh(receiveData, receiveData.Length - 2);
                if (bt[0] == receiveData[receiveData.Length - 2] && bt[1] == receiveData[receiveData.Length - 1])
                {
                    //根据数据获取数据
                    SlaveID = receiveData[5];
                    return true;
                }
                else
                {
                    SlaveID = 0;
                    return false;
                }
            }
            else
            {
                SlaveID = 0;
                return false;
            }
        }
    }
}
