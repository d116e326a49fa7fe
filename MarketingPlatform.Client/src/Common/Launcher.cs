using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace MarketingPlatform.Client.Common
{
    public static class Launcher
    {
        /// <summary>
        /// 1 once the user has been logged out; set through Interlocked so only the first logout
        /// runs.
        /// </summary>
        public static int HasLogout;

        public static Window MainWindow { get; set; }

        public static Action LogoutCallback { get; set; }

        public static void ShowMessage(string msg, string title)
        {
            if (MainWindow != null && MainWindow.IsVisible)
            {
                MessageBox.Show(MainWindow, msg, title);
            }
            else
            {
                MessageBox.Show(msg, title);
            }
        }

        /// <summary>
        /// Starts the program again with the arguments it was started with, then shuts this one
        /// down.
        /// </summary>
        public static void Restart()
        {
            var args = Environment.GetCommandLineArgs().Skip(1).Select(p => "\"" + p + "\"");
            Process.Start(Process.GetCurrentProcess().MainModule.FileName, string.Join(" ", args));
            Application.Current.Shutdown();
        }
    }
}
