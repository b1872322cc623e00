using System.Diagnostics;

namespace talnenor
{
    public static class Utils
    {
        public static void OpenBrowserWindow(string url)
        {
            Process.Start("iexplore.exe", url);
        }

        /// <summary>
        /// Creates a restore point (this program, started with !!systemrestore!!), then starts the
        /// install file.
        /// </summary>
        public static void ExecuteInstall(string file)
        {
            Process.Start(typeof(Program).Assembly.Location, "!!systemrestore!!").WaitForExit();
            Process.Start(file);
        }
    }
}
