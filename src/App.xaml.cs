/*
 * On startup, looks for another running process with the same process name; if one exists,
 * restores its main window when minimized, brings it to the foreground and shuts this new instance
 * down, so only one copy stays open. The window calls go to user32 through P/Invoke.
 * GetCurrentInstance returns null when the process name contains "vshost", so such a process
 * always starts normally.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

namespace MiteBex
{
    public partial class App : Application
    {
        /// <summary>
        /// ShowWindow command value passed to ShowWindowAsync to restore a minimized window.
        /// </summary>
        public const int SW_RESTORE = 9;

        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        private static extern bool SetProcessDPIAware();

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        public App()
        {
            Startup += new StartupEventHandler(App_Startup);
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            Process instance = GetCurrentInstance(true);
            if (instance != null)
            {
                // Restore only when minimized, so a maximized window keeps its size and is just
                // brought forward.
                if (IsIconic(instance.MainWindowHandle))
                {
                    ShowWindowAsync(instance.MainWindowHandle, SW_RESTORE);
                }
                SetForegroundWindow(instance.MainWindowHandle);
                // Ends this second instance once the existing one has been given focus.
                Shutdown();
            }
        }

        /// <summary>
        /// Returns the first process other than this one with the same process name, or null. With
        /// bIgnorePath false, the match also needs that process's main module path to equal this
        /// assembly's location with forward slashes turned into backslashes. Startup passes true,
        /// so a same-named process in any folder counts.
        /// </summary>
        public Process GetCurrentInstance(bool bIgnorePath = true)
        {
            Process current = Process.GetCurrentProcess();
            if (current.ProcessName.Contains("vshost"))
            {
                return null;
            }
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    if (bIgnorePath)
                    {
                        return process;
                    }
                    if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                    {
                        return process;
                    }
                }
            }
            return null;
        }
    }
}
