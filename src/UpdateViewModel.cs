/*
 * Drives the update window. UpdateCMD renames MiteBex.exe to MiteBex.old, starts
 * UpdateCommon.DownLoad, polls its completion flag, and puts the old file back if the download
 * failed. On success it closes the window and shows a MessageView. The progress bar moves in fixed
 * timed steps of 25, 50 and 75 that do not follow the real download, and goes to 100 only on
 * success. IsEnable turns the controls off while an update runs. The version text comes from
 * UpdateCommon.Vision, so it has a version only if VerifyVision ran earlier and succeeded.
 */
using MiteBex.Common;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.IO;

namespace MiteBex
{
    public class UpdateViewModel : NotifyBase
    {
        /// <summary>
        /// 更新命令 
        /// </summary>
        public CommandBase UpdateCMD { get; set; } = new CommandBase();
        /// <summary>
        /// 取消命令
        /// </summary>
        public CommandBase CancelCMD { get; set; } = new CommandBase();
        /// <summary>
        /// 关闭命令
        /// </summary>
        public CommandBase CloseCMD { get; set; } = new CommandBase();
        
        /// <summary>
        /// 进度条
        /// </summary>
        public double UpdateProgressValue
        {
            get
            {
                return updateProgressValue;
            }
            set
            {
                updateProgressValue = value;
                DoNotify("UpdateProgressValue");
            }
        }
        /// <summary>
        /// 进度条
        /// </summary>
        public Visibility ProgressVisibi
        {
            get { return progressVisibi; }
            set { progressVisibi = value; DoNotify("ProgressVisibi"); }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public string Vision
        {
            get { return vision; }
            set { vision = value; DoNotify("Vision"); }
        }

        private string vision;
        /// <summary>
        /// 进度条值
        /// </summary>
        private double updateProgressValue = 0;
        /// <summary>
        /// 显示
        /// </summary>
        private Visibility progressVisibi = Visibility.Hidden;
        /// <summary>
        /// 是否更新
        /// </summary>
        private bool isUpdate = false;

        public UpdateViewModel()
        {
            UpdateCMD.DoExecute += new Action<object>(UpdateCMD_DoExecute);
            CancelCMD.DoExecute += new Action<object>(CancelCMD_DoExecute);
            CloseCMD.DoExecute += new Action<object>(CloseCMD_DoExecute);
            // Read once here: if VerifyVision was never called or failed, the text shows no
            // version number.
            Vision = "MiteBex V" + UpdateCommon.Vision + " for Windows";
        }

        private void CloseCMD_DoExecute(object obj)
        {
            // Expects the window to close as the command parameter.
            Window win = obj as Window;
            win.Close();
        }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; DoNotify("IsEnable"); } 
        }
        private bool isEnable = true;
        private void CancelCMD_DoExecute(object obj)
        {
            // Closes only while isUpdate is false.
            if (!isUpdate)
            {
                Window win = obj as Window;
                win.Close();
            }
        }

        private void UpdateCMD_DoExecute(object obj)
        {
            ProgressVisibi = Visibility.Visible;
            IsEnable = false;
            Task.Run(() =>
            {
                // Path for the backup copy of the current executable.
                string newName = AppDomain.CurrentDomain.BaseDirectory + "MiteBex.old";
                string exeName = AppDomain.CurrentDomain.BaseDirectory + "\\MiteBex.exe";
                try
                {
                    // Removes an earlier backup so the Move below does not fail on an existing
                    // file; errors here are ignored.
                    File.Delete(newName);
                }
                catch
                {

                }
               
                // Renaming frees the MiteBex.exe path so the download can be written there.
                File.Move(exeName, newName);
                //开始下载
                UpdateCommon.DownLoad();
                //下载文件
                System.Threading.Thread.Sleep(200);
                // Fixed 200 ms steps, whatever the download is actually doing.
                UpdateProgressValue = 25;
                System.Threading.Thread.Sleep(200);
                UpdateProgressValue = 50;
                System.Threading.Thread.Sleep(200);
                UpdateProgressValue = 75;
                // Polls every 200 ms until the completion handler, or a failed start, sets
                // updateComplete.
                while (!UpdateCommon.updateComplete)
                {
                    System.Threading.Thread.Sleep(200);
                }
                isDownload = UpdateCommon.updateSuccess;
                // On failure the partial download is deleted and the backup is renamed back, and
                // the controls are enabled again so the user can retry or cancel.
                if (!isDownload)
                {
                    //下载失败，恢复原程序，窗口保留以便重试或取消
                    File.Delete(exeName);
                    File.Move(newName, exeName);
                    ProgressVisibi = Visibility.Hidden;
                    IsEnable = true;
                    return;
                }
                UpdateProgressValue = 100;
                IsEnable = true;
                System.Threading.Thread.Sleep(100);
                
                // Closing the window and showing the dialog must happen on the UI thread, since
                // this code runs in a thread-pool task.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //完成后关闭窗口
                    Window win = obj as Window;
                    win.Close();
                    MessageView messageView = new MessageView();
                    messageView.ShowDialog();
                });
                
            });
        }

        private bool isDownload = false;
    }
}
