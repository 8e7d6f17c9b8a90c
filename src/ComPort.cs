/*
 * Wraps a System.IO.Ports.SerialPort that is built from string settings and gives the rest of the
 * program several ways to talk to a device. Open must run first: it creates the port once and
 * opens it, and Close closes it and drops the instance. Sends are fire-and-forget with errors
 * swallowed. Replies are fetched either by polling reads, each with its own timeout rules, or by
 * BeginAsynReceive, which forwards each DataReceived chunk to a subscribed handler until
 * StopAsynReceive or Close clears the flag.
 */
using MiteBex.Common;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace MiteBex
{
    /// <summary>
    /// 串口类
    /// </summary>
    public class ComPort
    {

        private List<int> slaveList = new List<int>();
        public List<int> SlaveList { get { return slaveList; } }

        /// <summary>
        /// Created lazily by Open and set back to null by Close or a failed Open, so it is null
        /// before the first Open, after a Close and after a failed Open; every member checks it
        /// before use.
        /// </summary>
        private SerialPort serialPort = null;
        public string comPortName;
        public string comPortNo;
        public string comPortBaudRate;
        public string comPortDataBit;
        public string comPortPartiy;
        public string comPortStopBit;
        public string comPortLineEnd;
        /// <summary>
        /// Milliseconds; Open truncates it to int for the read and write timeouts, and the read
        /// loops compare elapsed time against it directly.
        /// </summary>
        public double comPortTimeOut;

        /// <summary>
        /// 收到数据
        /// </summary>
        /// <param name="buffer">数据</param>
        public delegate void DataReceivedHandler(byte[] buffer);

        /// <summary>
        /// 数据接收事件
        /// </summary>
        public event DataReceivedHandler DataReceivedEvent;


        public ComPort()
        {

        }

        public ComPort(string ComPortName, string PortNo, string portBaudRate,
            string portDataBit, string portPartiy, string portStopBit, double portTimeOut)
        {
            comPortName = ComPortName;
            comPortNo = PortNo;
            comPortBaudRate = portBaudRate;
            comPortDataBit = portDataBit;
            comPortPartiy = portPartiy;
            comPortStopBit = portStopBit;
            comPortTimeOut = portTimeOut;
        }

        /// <summary>
        /// 判断串口是否打开
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            if (serialPort == null)
            {
                return false;
            }
            else
            {
                return serialPort.IsOpen;
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            try
            {
                // The port object is built only when none exists, so changing the public setting
                // fields after a successful Open has no effect until Close discards the instance.
                if (serialPort == null)
                {
                    serialPort = new SerialPort();
                    serialPort.ReadBufferSize = 15 * 1024;
                    serialPort.WriteBufferSize = 15 * 1024;
                    serialPort.PortName = comPortNo;
                    serialPort.BaudRate = int.Parse(comPortBaudRate);
                    serialPort.DataBits = int.Parse(comPortDataBit);
                    // Parity and StopBits are parsed by enum member name, such as "None" or "One";
                    // a bad name or number throws, and the catch turns it into a false result
                    // and drops the half-built port, so the next Open builds it anew.
                    serialPort.Parity = (Parity)(Enum.Parse(typeof(Parity), comPortPartiy));
                    serialPort.StopBits = (StopBits)(Enum.Parse(typeof(StopBits), comPortStopBit));
                    serialPort.ReadTimeout = (int)comPortTimeOut;
                    serialPort.WriteTimeout = (int)comPortTimeOut;
                }
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();//打开串口   
                }
                return serialPort.IsOpen;
            }
            catch (Exception)//如果打开串口发生错误则执行以下代码   
            {
                serialPort = null;
                return false;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            // A port that exists but is not open is left as it is, so its settings also stay
            // fixed.
            if (serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
                serialPort = null;
                // Listening ends with the port, so BeginAsynReceive attaches to the next one.
                m_bAsysnReceive = false;
            }
        }

        /// <summary>
        /// 向串口发送数据
        /// </summary>
        /// <param name="buffer">向串口中写入的字节数组：格式为 new byte[]{01,03,...};</param>
        public void Write(byte[] buffer)
        {
            // Errors are swallowed and a closed port sends nothing, so callers get no sign that a
            // write failed.
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 向串口发送数据
        /// </summary>
        /// <param name="text">向串口写入的文本数据：格式为"01","03";</param>
        public void Write(string text)
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(text);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 向串口发送数据用于解析GPRS协议数据
        /// </summary>
        /// <param name="text">向串口写入的文本数据：格式为"01","03"+\r\n  代表一帧完整结束；</param>
        public void WriteLine(string text)
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // SerialPort.WriteLine appends the port's NewLine string; this class never
                    // sets it, so the library default is used.
                    serialPort.WriteLine(text);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns>读取到的数据</returns>
        public void Read(out string receive)
        {
            Byte[] receiveBytes = new Byte[1024];

            if (serialPort != null && serialPort.IsOpen)
            {
                // The 1024-byte array is replaced; the read takes exactly what is buffered at this
                // moment, which may be only part of a reply.
                receiveBytes = new byte[serialPort.BytesToRead];
                int l = serialPort.Read(receiveBytes, 0, receiveBytes.Length);
                if (l > 0)
                {
                    // A chunk counts only if its last byte is a carriage return (0x0d), and it is
                    // then decoded with the system ANSI code page; otherwise the bytes are
                    // consumed and an empty string comes back. Example: buffered "12.5\r" returns
                    // that text, while "12." returns "".
                    if (receiveBytes[l-1] != 0x0d)
                    {
                        receive = "";
                    }
                    else
                    {
                        receive = Encoding.Default.GetString(receiveBytes);
                    }
                }
                else
                {
                    receive = "";
                }
            }
            else receive = "";
           
         
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns>读取到的数据</returns>
        public void ReadData(out byte[] receiveByte)
        {
           

            if (serialPort != null && serialPort.IsOpen)
            {
                // The fixed 200 ms pause gives the device time to answer; whatever has arrived by
                // then, possibly nothing, is returned as an array of exactly that size.
                Thread.Sleep(200);

                receiveByte = new byte[serialPort.BytesToRead];
                serialPort.Read(receiveByte, 0, receiveByte.Length);
            }
            else receiveByte = null;
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns>读取到的数据</returns>
        public void ReadLine(out string receive)
        {
            // SerialPort.ReadLine blocks until the NewLine string or ReadTimeout, and a timeout
            // surfaces as a TimeoutException that this method does not catch.
            if (serialPort != null && serialPort.IsOpen)
                receive = serialPort.ReadLine(); else receive = "";
        }

        /// <summary>
        /// 清空读取端口数据
        /// </summary>
        public void ClearBuffer()
        {
            // SerialPort throws from the discard calls when the port is not open, so callers must
            // have opened it first.
            if (serialPort != null)
            {
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
            }
        }

        /// <summary>
        /// 同步读数据
        /// </summary>
        /// <returns></returns>
        public int ReadData(byte[] bytes)
        {
            int readByte = 0;
            if (serialPort != null && serialPort.IsOpen)
            {
                try
                {
                    DateTime dt = DateTime.Now;
                    // Each Read blocks up to ReadTimeout; a TimeoutException ends the loop through
                    // the catch, and the elapsed-time check stops it once comPortTimeOut passes.
                    // The return value is therefore the count actually filled, from 0 to
                    // bytes.Length.
                    while (readByte < bytes.Length)
                    {
                        if ((DateTime.Now - dt).TotalMilliseconds > comPortTimeOut)
                        {
                            break;
                        }
                        int readsize = serialPort.Read(bytes, readByte, bytes.Length - readByte);
                        readByte += readsize;
                    }
                }
                catch
                {
                }
            }
            // Assigning null only clears the local parameter; the caller's array still holds the
            // bytes read.
            bytes = null;
            return readByte;
        }

        // 带超时读数据
        public int ReadDataTimeOut(ref byte[] buffer)
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    DateTime dt = DateTime.Now;
                    // Polls every 100 ms until the whole requested length is buffered. Example: an
                    // 11-byte buffer with a 1000 ms timeout waits at most about 1.1 s before
                    // giving null and 0.
                    while (serialPort.BytesToRead < buffer.Length)   //等待读取数据
                    {
                        if ((DateTime.Now - dt).TotalMilliseconds > comPortTimeOut)      //超时
                        {
                            buffer = null;
                            return 0;
                        }
                        Thread.Sleep(100);
                    }

                    // The caller's array is replaced by a fresh one of the same length, so only
                    // the length of the array passed in matters.
                    buffer = new byte[buffer.Length];
                    return serialPort.Read(buffer, 0, buffer.Length);
                }
                else
                {
                    buffer = null;
                    return 0;
                }
            }
            catch
            {
                buffer = null;
                return 0;
            }
        }

        // 异步读数据 
        bool m_bAsysnReceive = false;

        /// <summary>
        /// 开启串口异步监听，收到数据时调用回调方法，可和StopAsynReceive用来开关监听
        /// </summary>
        /// <param name="hander"></param>
        public void BeginAsynReceive(DataReceivedHandler hander)
        {
            // The flag keeps a second call from subscribing again while listening, and a call
            // after StopAsynReceive removes the earlier subscriptions before adding them again;
            // serialPort must already exist, so Open has to come first.
            if (m_bAsysnReceive == false)
            {
                m_bAsysnReceive = true;
                this.DataReceivedEvent -= hander;
                this.DataReceivedEvent += hander;
                serialPort.DataReceived -= SerialPort_DataReceived;
                serialPort.DataReceived += SerialPort_DataReceived;
            }
        }

        /// <summary>
        /// 停止异步监听串口数据
        /// </summary>
        public void StopAsynReceive()
        {
            // Only the flag is cleared; the port handler stays attached and ignores incoming data,
            // which then stays in the input buffer.
            m_bAsysnReceive = false;
        }

        /// <summary>
        /// 串口接收数据监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises DataReceived on a secondary thread, so DataReceivedEvent handlers
            // run off the UI thread and must dispatch any UI updates themselves.
            if (DataReceivedEvent != null && m_bAsysnReceive)
            {
                // Reads everything buffered at this moment, so one reply can arrive split across
                // several calls.
                int size = serialPort.BytesToRead;
                if (size > 0)
                {
                    byte[] data = new byte[size];
                    serialPort.Read(data, 0, size);

                    DataReceivedEvent(data);
                }
            }
        }

    }
}
