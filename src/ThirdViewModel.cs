/*
 * View model for a serial-port gauge screen. The user opens a COM port at 9600 bps, 8 data bits,
 * no parity, 1 stop bit, searches the device address on a background thread, then reads values
 * once or every second into DataList, or writes a new slave address. GageType picks the GageEntity
 * implementation that does the device talk, and all commands share comPort, gageEntity and the
 * IsOpen and IsRead flags. Read, set and cycle commands refuse to run unless the port is open and
 * no other read is running; reading values and setting the address also need gageEntity.SlaveID to
 * be nonzero, which a successful address search provides. Each pair of Visibility properties swaps
 * a start button with its stop or busy button.
 */
using MiteBex.Common;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteBex
{
    public class ThirdViewModel:NotifyBase
    {
        /// <summary>
        /// Setting a type replaces gageEntity with a new object: 6016D gets NewIsoEntity, the other
        /// three listed types get LoraEntity. An unlisted value keeps the previous entity, yet
        /// still stores the new gageType.
        /// </summary>
        public int GageType
        {
            get { return gageType; }
            set
            {
                switch (value)
                {
                    case (int)Common.Constant.GageType.隆硕6036D系统:
                        gageEntity = new LoraEntity();
                        break;
                    case (int)Common.Constant.GageType.隆硕6016D系统:
                        gageEntity = new NewIsoEntity();
                        break;
                    case (int)Common.Constant.GageType.隆硕6036S系统:
                        gageEntity = new LoraEntity();
                        break;
                    case (int)Common.Constant.GageType.隆硕6016S系统:
                        gageEntity = new LoraEntity();
                        break;
                }
                gageType = value;
                DoNotify("GageType");
            }
        }
        /// <summary>
        /// Filled once in the constructor from SerialPort.GetPortNames; not refreshed afterwards.
        /// </summary>
        public List<string> ComPortList
        {
            get { return comPortList; }
            set
            {
                comPortList = value;
                DoNotify("ComPortList");
            }
        }
        /// <summary>
        /// Index into ComPortList that OpenCommand uses to pick the port name.
        /// </summary>
        public int ComPortIndex
        {
            get { return comPortIndex; }
            set
            {
                comPortIndex = value;
                DoNotify("ComPortIndex");
            }
        }
        /// <summary>
        /// Bound address value: passed to GetAddr as input for the search and to SetAddr as the new
        /// address, and overwritten with gageEntity.SlaveID after either one.
        /// </summary>
        public int SlaveId
        {
            get { return slaveId; }
            set
            {
                slaveId = value;
                DoNotify("SlaveId");
            }
        }
        /// <summary>
        /// Open and Close buttons: OpenCommand hides Open and shows Close on success, and
        /// CloseCommand reverses it.
        /// </summary>
        public Visibility OpenBtnVisibility
        {
            get { return openBtnVisibility; }
            set
            {
                openBtnVisibility = value;
                DoNotify("OpenBtnVisibility");
            }
        }
        public Visibility CloseBtnVisibility
        {
            get { return closeBtnVisibility; }
            set
            {
                closeBtnVisibility = value;
                DoNotify("CloseBtnVisibility");
            }
        }
        /// <summary>
        /// Read and Reading buttons for the address search: Reading is shown while ReadAddr runs.
        /// </summary>
        public Visibility ReadBtnVisibility
        {
            get { return readBtnVisibility; }
            set
            {
                readBtnVisibility = value;
                DoNotify("ReadBtnVisibility");
            }
        }
        public Visibility ReadingBtnVisibility
        {
            get { return readingBtnVisibility; }
            set
            {
                readingBtnVisibility = value;
                DoNotify("ReadingBtnVisibility");
            }
        }
        /// <summary>
        /// Cycle and Stop buttons for the one-second read loop.
        /// </summary>
        public Visibility CycleVisibility
        {
            get { return cycleBtnVisibility; }
            set
            {
                cycleBtnVisibility = value;
                DoNotify("CycleVisibility");
            }
        }
        public Visibility StopBtnVisibility
        {
            get { return stopBtnVisibility; }
            set
            {
                stopBtnVisibility = value;
                DoNotify("StopBtnVisibility");
            }
        }
        /// <summary>
        /// Readings are appended through the application dispatcher, because a bound
        /// ObservableCollection must be changed on the UI thread and the readers run on worker
        /// threads.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GageEntity> DataList
        {
            get { return dataList; }
            set
            {
                dataList = value;
                DoNotify("DataList");
            }
        }


        public CommandBase OpenCommand
        {
            get; set;
        } = new CommandBase();

        public CommandBase ReadCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase SetCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase CloseCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase StopCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase ReadDataCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase CycleReadCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase StopCycleCommand
        {
            get; set;
        } = new CommandBase();
        public CommandBase ClrCommand
        {
            get; set;
        } = new CommandBase();

        /// <summary>
        /// Used for all prompt messages shown by the commands.
        /// </summary>
        public ShowViewModel ShowViewModel
        {
            get;
            set;
        } = new ShowViewModel();
        /// <summary>
        /// GageType is set first so gageEntity exists before any command handler uses it.
        /// </summary>
        public ThirdViewModel()
        {
            GageType = (int)Common.Constant.GageType.隆硕6036D系统;
            //初始化串口
            ComPortList = SerialPort.GetPortNames().ToList();
            OpenCommand.DoExecute += new Action<object>(OpenCommand_DoExecute);
            CloseCommand.DoExecute += new Action<object>(CloseCommand_DoExecute);
            ReadCommand.DoExecute += new Action<object>(ReadCommand_DoExecute);
            StopCommand.DoExecute += new Action<object>(StopCommand_DoExecute);
            SetCommand.DoExecute += new Action<object>(SetCommand_DoExecute);
            ReadDataCommand.DoExecute += new Action<object>(ReadDataCommand_DoExecute);
            CycleReadCommand.DoExecute += new Action<object>(CycleReadCommand_DoExecute);
            ClrCommand.DoExecute += new Action<object>(ClrCommand_DoExecute);
            StopCycleCommand.DoExecute += new Action<object>(StopCycleCommand_DoExecute);
        }

        private void StopCycleCommand_DoExecute(object obj)
        {
            // ReadData never leaves its loop, so the thread gets up to 200 ms and is then aborted.
            // Errors from Join or Abort are ignored, so the flag and buttons are reset in every
            // case.
            if (readDataThread != null)
            {
                try
                {
                    readDataThread.Join(200);
                    readDataThread.Abort();
                }
                catch
                {

                }
            }
            IsRead = false;
            CycleVisibility = Visibility.Visible;
            StopBtnVisibility = Visibility.Hidden;
        }

        private void ClrCommand_DoExecute(object obj)
        {
            DataList.Clear();
        }
        private void CycleReadCommand_DoExecute(object obj)
        {
            // Guards are checked in order: port open, then no read running, then an address
            // already found.
            if (comPort == null || !IsOpen)
            {
                ShowViewModel.ShowMessage("请打开串口", 0, "请知悉");
            }
            else if (IsRead)
            {
                ShowViewModel.ShowMessage("正在读取,请稍等", 0, "请知悉");
            }
            else if (gageEntity.SlaveID == 0)
            {
                ShowViewModel.ShowMessage("请先搜索地址", 0, "请知悉");
            }
            else
            {
                // IsRead is set before the thread starts so a second click is refused by the guard
                // above.
                IsRead = true;
                //线程开始
                readDataThread = new System.Threading.Thread(ReadData);
                readDataThread.IsBackground = true;
                readDataThread.Start();
                CycleVisibility = Visibility.Hidden;
                StopBtnVisibility = Visibility.Visible;
            }
        }

        private void ReadDataCommand_DoExecute(object obj)
        {
            if (comPort == null || !IsOpen)
            {
                ShowViewModel.ShowMessage("请打开串口", 0, "请知悉");
            }
            else if (IsRead)
            {
                ShowViewModel.ShowMessage("正在读取,请稍等", 0, "请知悉");
            }
            else if (gageEntity.SlaveID == 0)
            {
                ShowViewModel.ShowMessage("请先搜索地址", 0, "请知悉");
            }
            else
            {
                IsRead = true;
                // One read on the thread pool; a null result adds nothing. IsRead is cleared after
                // the attempt so other commands can run again.
                Task.Run(() =>
                {
                    GageEntity en = gageEntity.GetValue(comPort, gageEntity.SlaveID);
                    if (en != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DataList.Add(en);
                        });
                    }
                    IsRead = false;
                });
            }
        }

        private void SetCommand_DoExecute(object obj)
        {
            if (comPort == null || !IsOpen)
            {
                ShowViewModel.ShowMessage("请打开串口", 0, "请知悉");
            }
            else if (IsRead)
            {
                ShowViewModel.ShowMessage("正在读取,请稍等", 0, "请知悉");
            }
            else if (gageEntity.SlaveID == 0)
            {
                ShowViewModel.ShowMessage("请先搜索地址", 0, "请知悉");
            }
            else
            {
                IsRead = true;
                Task.Run(() =>
                {
                    // SetAddr gets the address currently held by the entity and the requested
                    // SlaveId. On either outcome SlaveId is refreshed from gageEntity.SlaveID, so
                    // the field shows the address the entity now holds.
                    if (gageEntity.SetAddr(comPort, gageEntity.SlaveID, SlaveId))
                    {
                        SlaveId = gageEntity.SlaveID;
                        IsRead = false;
                    }
                    else
                    {
                        SlaveId = gageEntity.SlaveID;
                        IsRead = false;
                        ShowViewModel.ShowMessage("地址设定失败", 0, "请知悉");
                    }
                });
            }
        }

        private void StopCommand_DoExecute(object obj)
        {
            // Gives the address search up to 1 second to finish, then aborts it; errors are
            // ignored and the flag and buttons are reset anyway.
            if (readAddrThread != null)
            {
                try
                {
                    readAddrThread.Join(1000);
                    readAddrThread.Abort();
                }
                catch
                {

                }
            }

            IsRead = false;
            ReadBtnVisibility = Visibility.Visible;
            ReadingBtnVisibility = Visibility.Hidden;
        }

        private void ReadCommand_DoExecute(object obj)
        {
            if (comPort == null || !IsOpen)
            {
                ShowViewModel.ShowMessage("请打开串口", 0, "请知悉");
            }
            else if (IsRead)
            {
                ShowViewModel.ShowMessage("正在读取,请稍等", 0, "请知悉");
            }
            else
            {
                IsRead = true;
                //线程开始
                readAddrThread = new System.Threading.Thread(ReadAddr);
                readAddrThread.IsBackground = true;
                readAddrThread.Start();
                ReadBtnVisibility = Visibility.Hidden;
                ReadingBtnVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Runs on readAddrThread. On success the found address is copied into SlaveId; on failure
        /// a message is shown. The buttons and IsRead are reset at the end either way.
        /// </summary>
        private void ReadAddr()
        {
            if (gageEntity.GetAddr(comPort, SlaveId))
            {
                SlaveId = gageEntity.SlaveID;
            }
            else
            {
                ShowViewModel.ShowMessage("地址搜索失败", 0, "请知悉");
            }
            ReadBtnVisibility = Visibility.Visible;
            ReadingBtnVisibility = Visibility.Hidden;
            IsRead = false;
        }

        /// <summary>
        /// Runs on readDataThread: one read per second for as long as the thread lives; it ends
        /// only when StopCycle or Close aborts it.
        /// </summary>
        private void ReadData()
        {
            while (true)
            {
                GageEntity en = gageEntity.GetValue(comPort, gageEntity.SlaveID);
                if (en != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DataList.Add(en);
                    });
                }
                System.Threading.Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Stops both worker threads first (up to 500 ms each, then abort) and only then closes the
        /// port, so no loop keeps using it. If anything throws, comPort is dropped all the same,
        /// and all flags and all six button visibilities go back to their starting values.
        /// </summary>
        private void CloseCommand_DoExecute(object obj)
        {
            //判断串口是否关闭
            if (IsOpen)
            {
                if (comPort != null)
                {
                    try
                    {
                        if (readAddrThread != null)
                        {
                            readAddrThread.Join(500);
                            readAddrThread.Abort();
                            readAddrThread = null;
                        }
                        if (readDataThread != null)
                        {
                            readDataThread.Join(500);
                            readDataThread.Abort();
                            readDataThread = null;
                        }
                        comPort.Close();
                        comPort = null;
                    }
                    catch
                    {
                        comPort = null;
                    }
                    IsOpen = false;
                    IsRead = false;
                    OpenBtnVisibility = Visibility.Visible;
                    CloseBtnVisibility = Visibility.Hidden;
                    ReadBtnVisibility = Visibility.Visible;
                    ReadingBtnVisibility = Visibility.Hidden;
                    CycleVisibility = Visibility.Visible;
                    StopBtnVisibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Does nothing when no ports were found. The port name comes from ComPortList at
        /// ComPortIndex; the other arguments give the line settings listed in the inline note.
        /// </summary>
        private void OpenCommand_DoExecute(object obj)
        {
            //判断串口是否打开
            if (!IsOpen)
            {
                if (ComPortList.Count > 0)
                {
                    comPort = new ComPort("hh", ComPortList[ComPortIndex], "9600", "8"
                , "None", "1", 500);//bps 9600, 数据位 8, 校验位 None, 停止位 1
                    if (comPort.Open())
                    {
                        IsOpen = true;
                        OpenBtnVisibility = Visibility.Hidden;
                        CloseBtnVisibility = Visibility.Visible;
                    }
                    else
                    {
                        ShowViewModel.ShowMessage($"串口[{ComPortList[ComPortIndex]}]打开失败", 0, "请知悉");
                    }
                }
            }
            else
            {
                // Reached when a port is already open; the same failure message is shown.
                ShowViewModel.ShowMessage($"串口[{ComPortList[ComPortIndex]}]打开失败", 0, "请知悉");
            }
        }



        private int gageType;
        private List<string> comPortList = null;
        private int comPortIndex = 0;//com index
        private int slaveId;
        /// <summary>
        /// 按钮
        /// </summary>
        private Visibility openBtnVisibility = Visibility.Visible;
        private Visibility closeBtnVisibility = Visibility.Hidden;
        private Visibility readBtnVisibility = Visibility.Visible;
        private Visibility readingBtnVisibility = Visibility.Hidden;
        private Visibility cycleBtnVisibility = Visibility.Visible;
        private Visibility stopBtnVisibility = Visibility.Hidden;

        private System.Collections.ObjectModel.ObservableCollection<GageEntity> dataList = new System.Collections.ObjectModel.ObservableCollection<GageEntity>();

        /// <summary>
        /// Plain flags shared by the UI thread and the worker threads: IsOpen tracks the port,
        /// IsRead marks that a device operation is in progress.
        /// </summary>
        private bool IsOpen = false;
        private bool IsRead = false;

        /// <summary>
        /// Created by the GageType setter; the constructor sets GageType, so it is in place before
        /// any command runs.
        /// </summary>
        private GageEntity gageEntity = null;

        private System.Threading.Thread readAddrThread = null;//读取地址的线程
        private System.Threading.Thread readDataThread = null;//读取数据的线程

        private ComPort comPort = null;
    }
}
