/*
 * A borderless splash, centred on screen, that shows a loading message and ends itself as soon as
 * it has been shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// Splash shown while GalnoTra starts; it closes itself with OK once shown.
    /// </summary>
    public class Loading : Form
    {
        private Label label1;

        public Loading()
        {
            InitializeComponent();
        }

        private void Loading_Shown(object sender, EventArgs e)
        {
            this.Refresh();
            // Refresh paints the label first; setting DialogResult then closes the form when it
            // runs under ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.SuspendLayout();
            this.label1.Dock = DockStyle.Fill;
            this.label1.Text = "Loading GalnoTra...";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.ClientSize = new Size(300, 100);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.Loading_Shown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
