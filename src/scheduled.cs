using System;
using System.Threading;
using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// The auto-scan: a background thread that scans every RSSettings.AutoScanInterval minutes.
    /// </summary>
    internal static class scheduled
    {
        public static Thread AutoScanThread;
        public static bool AutoScanThreadEnding = false;

        /// <summary>
        /// Body of AutoScanThread; main is the Main window, whose scan runs on the UI thread.
        /// </summary>
        public static void AutoScan(object main)
        {
            Main form = (Main)main;
            while (!AutoScanThreadEnding)
            {
                Thread.Sleep(TimeSpan.FromMinutes(RSSettings.Current.AutoScanInterval));
                if (!AutoScanThreadEnding)
                    form.Invoke(new MethodInvoker(form.ScanNow));
            }
        }
    }
}
