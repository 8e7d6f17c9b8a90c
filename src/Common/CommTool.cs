/*
 * One request and its reply on a ComPort: the reply array's length, set by the caller, is the
 * length waited for, and it comes back null when the reply does not arrive within the port's
 * timeout.
 */
namespace MiteBex.Common
{
    /// <summary>
    /// 串口通讯工具
    /// </summary>
    public class CommTool
    {
        /// <summary>
        /// 发送一帧并读取应答
        /// </summary>
        /// <param name="comPort">串口</param>
        /// <param name="sendData">发送的帧</param>
        /// <param name="receiveData">应答，预先分配为应答的长度；超时为null</param>
        /// <param name="isClear">发送前清空缓存</param>
        public static void ComSend(ComPort comPort, byte[] sendData, ref byte[] receiveData, bool isClear)
        {
            if (isClear)
            {
                comPort.ClearBuffer();
            }
            comPort.Write(sendData);
            comPort.ReadDataTimeOut(ref receiveData);
        }
    }
}
