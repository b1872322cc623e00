/*
 * Runs the main window: on load it starts the auto-scan thread, and it fills the update list from
 * the server's scan XML and downloads the selected update to the temp folder. The last scan XML is
 * kept for the other-items dialog, whose button stays disabled until a scan succeeds. Minimizing
 * or a user close hides the window to the tray instead of ending the program.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using talnenor.galnotra;

namespace talnenor
{
    /// <summary>
    /// The main window: scans for updates, downloads them and opens the other dialogs. It hides
    /// to the tray when it is minimized or closed.
    /// </summary>
    public class Main : BaseForm
    {
        /// <summary>
        /// Xml string of the last scan, handed to OtherPackableItems.
        /// </summary>
        private string m_ScanXml = null;
        /// <summary>
        /// The state seen by the previous Resize, so that only a change into Minimized hides the
        /// window.
        /// </summary>
        private FormWindowState m_LastState = FormWindowState.Normal;

        private ListView lstUpdates;
        private Button btnScan;
        private Button btnDownload;
        private Button btnOtherItems;
        private Button btnRecommend;
        private Button btnLogin;

        public Main()
        {
            InitializeComponent();
        }

        private void Main_Load(object sender, EventArgs e)
        {
            Program.CreateNotifyIcon();
            // The end flag is cleared before the new thread starts; a flag left set would end its
            // loop at once.
            scheduled.AutoScanThreadEnding = false;
            scheduled.AutoScanThread = new Thread(new ParameterizedThreadStart(scheduled.AutoScan));
            // As a background thread it does not keep the process alive once the UI ends. This
            // form is passed in so the thread can marshal each scan onto the UI thread.
            scheduled.AutoScanThread.IsBackground = true;
            scheduled.AutoScanThread.Start(this);
        }

        private void Main_Resize(object sender, EventArgs e)
        {
            // Showing the hidden window resizes it while it is still minimized; only a new
            // minimize hides it.
            if (this.WindowState == FormWindowState.Minimized && m_LastState != FormWindowState.Minimized && RSSettings.Current.ShouldTray)
                HideToTray();
            m_LastState = this.WindowState;
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only Application.Exit ends GalnoTra; the tray's Show brings the window back.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // Cancelling the close keeps the form undisposed, so it can be shown again.
            e.Cancel = true;
            HideToTray();
        }

        private void HideToTray()
        {
            this.Hide();
            Program.StartMinimizedMode();
        }

        /// <summary>
        /// Fetches the scan XML from the server and lists the updates of both sections.
        /// </summary>
        public void ScanNow()
        {
            try
            {
                m_ScanXml = new GalnoTraServices().GetScanResults();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Scan failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(m_ScanXml);
            lstUpdates.Items.Clear();
            // Each child of the root is a section, and only the first child of each section is
            // read. Its elements become rows named by their name attribute, and each row's Tag
            // keeps the downloadlink attribute for Download.
            foreach (XmlNode section in doc.DocumentElement.ChildNodes)
            {
                foreach (XmlElement el in section.ChildNodes[0])
                {
                    ListViewItem item = new ListViewItem(el.GetAttribute("name"));
                    item.Tag = el.GetAttribute("downloadlink");
                    lstUpdates.Items.Add(item);
                }
            }
            // This is reached only after a scan has parsed, so m_ScanXml is set by the time the
            // other-items dialog receives it.
            btnOtherItems.Enabled = true;
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            ScanNow();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (lstUpdates.SelectedItems.Count == 0)
                return;
            string url = (string)lstUpdates.SelectedItems[0].Tag;
            // The file name comes from the link's path: a link ending in /updates/setup.exe is
            // saved as setup.exe in the temp folder.
            new Downloader(url, Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath))).Start();
        }

        private void btnOtherItems_Click(object sender, EventArgs e)
        {
            OtherPackableItems other = new OtherPackableItems();
            other.ServerXml = m_ScanXml;
            other.ShowDialog(this);
        }

        private void btnRecommend_Click(object sender, EventArgs e)
        {
            new RecommendGalnoTra().ShowDialog(this);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            new LoginRS().ShowDialog(this);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstUpdates = new ListView();
            this.btnScan = new Button();
            this.btnDownload = new Button();
            this.btnOtherItems = new Button();
            this.btnRecommend = new Button();
            this.btnLogin = new Button();
            this.SuspendLayout();
            this.lstUpdates.Columns.Add("Update", 440);
            this.lstUpdates.FullRowSelect = true;
            this.lstUpdates.HideSelection = false;
            this.lstUpdates.Bounds = new Rectangle(12, 12, 460, 200);
            this.lstUpdates.MultiSelect = false;
            this.lstUpdates.View = View.Details;
            this.btnScan.Bounds = new Rectangle(12, 222, 85, 23);
            this.btnScan.Text = "Scan Now";
            this.btnScan.Click += new EventHandler(this.btnScan_Click);
            this.btnDownload.Bounds = new Rectangle(103, 222, 85, 23);
            this.btnDownload.Text = "Download";
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
            this.btnOtherItems.Enabled = false;
            this.btnOtherItems.Bounds = new Rectangle(194, 222, 130, 23);
            this.btnOtherItems.Text = "Other Packable Items";
            this.btnOtherItems.Click += new EventHandler(this.btnOtherItems_Click);
            this.btnRecommend.Bounds = new Rectangle(330, 222, 81, 23);
            this.btnRecommend.Text = "Recommend";
            this.btnRecommend.Click += new EventHandler(this.btnRecommend_Click);
            this.btnLogin.Bounds = new Rectangle(417, 222, 55, 23);
            this.btnLogin.Text = "Login";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.ClientSize = new Size(484, 257);
            this.Controls.AddRange(new Control[] { this.lstUpdates, this.btnScan, this.btnDownload, this.btnOtherItems, this.btnRecommend, this.btnLogin });
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "GalnoTra";
            this.Load += new EventHandler(this.Main_Load);
            this.Resize += new EventHandler(this.Main_Resize);
            this.FormClosing += new FormClosingEventHandler(this.Main_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
