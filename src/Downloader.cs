using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// Downloads one update file in the background. When it is done, the tray balloon offers
    /// the install.
    /// </summary>
    public class Downloader
    {
        public static List<Downloader> ActiveDownloaders = new List<Downloader>();

        private string m_Url;
        private string m_File;

        public Downloader(string url, string file)
        {
            m_Url = url;
            m_File = file;
        }

        public void Start()
        {
            ActiveDownloaders.Add(this);
            WebClient client = new WebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            client.DownloadFileAsync(new Uri(m_Url), m_File);
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ActiveDownloaders.Remove(this);
            if (e.Error != null)
            {
                MessageBox.Show("The download of " + m_Url + " failed: " + e.Error.Message, "Download failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A click on this balloon runs the install (Program.ni_BalloonTipClicked). The Tag is set
            // after showing it: showing one closes the one before, and that close clears the Tag.
            Program.ni.ShowBalloonTip(10000, "GalnoTra", "The download is complete, click here to install", ToolTipIcon.Info);
            Program.ni.Tag = m_File;
        }
    }
}
