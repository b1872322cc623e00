/*
 * Starts the desktop application and owns its tray icon. Main either only creates a system restore
 * point, when given one special argument, or sets the UI language, shows a loading dialog and, if
 * that returns OK, opens the main window and runs a message loop with no owning form. The tray
 * menu and double-click bring LastForm back, and Quit is the shutdown path that stops the
 * auto-scan thread and calls Application.Exit. ni.Tag links a balloon tip to an installer file: a
 * balloon click consumes it, and closing the tip or entering minimized mode clears it.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using talnenor.Properties;

namespace talnenor
{
    internal static class Program
    {
        /// <summary>
        /// Created by CreateNotifyIcon, which must run before StartMinimizedMode or Quit use it.
        /// </summary>
        public static NotifyIcon ni;
        /// <summary>
        /// The form that a tray double-click or the "Show" item restores.
        /// </summary>
        public static Form LastForm = null;
        /// <summary>
        /// When true, Quit skips its confirmation box.
        /// </summary>
        public static bool ForceQuit = false;
        
        private static ContextMenu NormalMenu;
        private static ContextMenu MinimizedMenu;

        public static void StartMinimizedMode()
        {
            // With the tag cleared, a click on this tip goes to ni_Click instead of starting an
            // install.
            ni.Tag = null;
            ni.ShowBalloonTip(4000);
        }
        public static void StartNormalMode()
        {
        }

        public static void CreateNotifyIcon()
        {
            // A MenuItem captioned "-" renders as a separator, and "Show" reuses the double-click
            // handler.
            MenuItem[] mnuMinimized = new MenuItem[] { 
                new MenuItem("Show", new EventHandler(ni_DoubleClick))
                , new MenuItem("Paid Version", new EventHandler(PaidVersion))
                , new MenuItem("Packzoola", new EventHandler(Packzoola))
                , new MenuItem("-")
                , new MenuItem("Exit", new EventHandler(Quit)) 
            };
            MenuItem[] mnuNormal = new MenuItem[] {
                new MenuItem("Exit", new EventHandler(Quit))
            };

            NormalMenu = new ContextMenu(mnuNormal);
            MinimizedMenu = new ContextMenu(mnuMinimized);

            ni = new NotifyIcon();
            ni.Icon = Resources.icon_small;
            ni.Visible = RSSettings.Current.ShouldTray;
            ni.BalloonTipIcon = ToolTipIcon.Info;
            ni.BalloonTipText = "GalnoTra is currently working in the background, double click on the icon restore it";
            ni.BalloonTipTitle = "GalnoTra";
            ni.Text = "GalnoTra";
            // Only MinimizedMenu is attached to the icon; NormalMenu is built but just stored.
            ni.ContextMenu = MinimizedMenu;
            ni.DoubleClick += new EventHandler(ni_DoubleClick);
            ni.Click += new EventHandler(ni_Click);
            ni.BalloonTipClicked += new EventHandler(ni_BalloonTipClicked);
            ni.BalloonTipClosed += new EventHandler(ni_BalloonTipClosed);
        }
        private static void ni_BalloonTipClicked(object sender, EventArgs e)
        {
            if (ni.Tag == null)
            {
                ni_Click(null, null);
            }
            else
            {
                // The tag is cleared before the install runs, so a later balloon click cannot
                // start the same file again.
                string installFilename = ni.Tag.ToString();
                ni.Tag = null;
                Utils.ExecuteInstall(installFilename);
            }
        }
        private static void ni_BalloonTipClosed(object sender, EventArgs e)
        {
            ni.Tag = null;
        }
        private static void ni_Click(object sender, EventArgs e)
        {
        }

        static void SetLanguage()
        {
            // Matching ignores case and unknown names fall back to en-US; only the UI culture
            // changes, not number or date formatting. CurrentLanguage must not be null here, which
            // Main ensures before calling.
            switch (RSSettings.Current.CurrentLanguage.ToLower())
            {
                case "english":
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

                    break;
                case "hebrew":
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("he-IL");

                    break;
                default:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

                    break;
            }
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string[] cmdLines = Environment.GetCommandLineArgs();
            // Index 0 holds the program path, so a length of 2 means exactly one user argument.
            if (cmdLines.Length == 2 && cmdLines[1] == "!!systemrestore!!")
            {
                RestorePointManager.DoRestorePoint();
            }
            else
            {
                if (string.IsNullOrEmpty(RSSettings.Current.CurrentLanguage))
                {
                    RSSettings.Current.CurrentLanguage = "english";
                    RSSettings.Save();
                }
                // Runs before any form is created, so form resources load in the chosen culture.
                SetLanguage();

                Loading lForm = new Loading();
                // Any result other than OK ends Main and the program without showing the main
                // window.
                if (lForm.ShowDialog() != DialogResult.OK) return;

                Cursor.Current = Cursors.Default;
                LastForm = new Main();
                LastForm.Show();
                // With no form passed, the loop outlives the main window closing and ends only
                // through Application.Exit, which Quit calls.
                Application.Run();
            }
        }

        private static void ni_DoubleClick(object sender, EventArgs e)
        {
            if (LastForm != null)
            {
                LastForm.Visible = true;
                LastForm.Activate();
                // Setting WindowState after showing the form restores it if it was minimized.
                LastForm.WindowState = FormWindowState.Normal;
            }
        }
        
        public static void Quit(object sender, EventArgs e)
        {
            string sAdd = ""; 
            if (Downloader.ActiveDownloaders.Count > 0)
            {
                // For example, 3 active downloaders put "3 active downloads will be stopped."
                // ahead of the warning.
                sAdd = Downloader.ActiveDownloaders.Count.ToString() + " active downloads will be stopped.\r\n\r\n";
            }
            // The two flags are tested first, so the confirmation box appears only when neither is
            // set.
            if (BaseForm._exitApplication || ForceQuit || MessageBox.Show(sAdd + "This will completely shutdown GalnoTra. Any downloads in progress will be stopped and any auto-scan sessions scheduled will not take place. \r\nAre you sure you want to shutdown GalnoTra?", "Shutdown GalnoTra", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                // Disposing the icon removes it from the tray before shutdown continues.
                ni.Dispose();
                
                scheduled.AutoScanThreadEnding = true;
                scheduled.AutoScanThread.Abort();

                if (RSSettings.Current.ShouldShowResignUpForm && !RSSettings.Current.ValidateUserFree())
                {
                    ReSignUpForm reSignUp = new ReSignUpForm();
                    // Shown modally, so Application.Exit waits until the user closes this form.
                    reSignUp.ShowDialog();
                }

                Application.Exit();
            }
        }

        public static void PaidVersion(object sender, EventArgs e)
        {
            Utils.OpenBrowserWindow("https://www.plimus.com/jsp/buynow.jsp?contractId=CONTRACT_ID&showAlternativePrices=N");
        }

        public static void Packzoola(object sender, EventArgs e)
        {
            Utils.OpenBrowserWindow("http://www.vendor-site.example/mypack.php");
        }

    }
}
