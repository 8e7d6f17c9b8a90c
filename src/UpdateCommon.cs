/*
 * Static helpers for self-update. VerifyVision downloads the text of Update/vision.txt under the
 * url setting and caches it for Vision. DownLoad starts an asynchronous download of
 * Update/MiteBex.exe into the application base directory and reports through the static
 * updateComplete and updateSuccess flags, which a caller polls. DownLoad clears both flags first
 * and the completion handler sets them.
 */
using MiteBex.Properties;
using System;
using System.Net;

namespace MiteBex
{
    public class UpdateCommon
    {
        /// <summary>
        /// 获取版本号
        /// </summary>
        public static string VerifyVision()
        {
            try
            {
                WebClient cli = new WebClient();
                //使用默认凭据
                cli.Credentials = CredentialCache.DefaultCredentials;
                // The path is appended directly to the url setting, so that setting must end with
                // a slash.
                vision = cli.DownloadString(new Uri(Settings.Default["url"].ToString()+ "Update/vision.txt"));
            }
            catch
            {
                // Any failure yields an empty string instead of an exception.
                vision = "";
            }
            return vision;
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        public static string Vision
        {
            get { return vision; }
        }
        /// <summary>
        /// 下载
        /// </summary>
        public static void DownLoad()
        {
            try
            {
                // Reset before starting so a poller never sees the result of an earlier download.
                updateComplete = false;
                updateSuccess = false;
                WebClient client = new WebClient();
                //使用默认凭据
                client.Credentials = CredentialCache.DefaultCredentials;
                //下载文件并保存  
                client.DownloadFileCompleted += Client_DownloadFileCompleted;
                client.DownloadFileAsync(
                    new Uri(Settings.Default["url"].ToString() + "Update/MiteBex.exe"),
                    AppDomain.CurrentDomain.BaseDirectory + "MiteBex.exe");
            }
            catch {
                // If starting the download throws, updateComplete is still set with updateSuccess
                // left false, so a polling loop ends and sees a failure.
                updateComplete = true;
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Counts as success only when there was no error and no cancellation; updateSuccess is
            // set before updateComplete so a poller reads a final value.
            updateSuccess = e.Error == null && !e.Cancelled;
            updateComplete = true;
        }
        private static string vision;
        public static bool updateComplete = false;
        /// <summary>
        /// 下载是否成功，下载完成（updateComplete）后有效
        /// </summary>
        public static bool updateSuccess = false;
    }
}
