/*
 * Asks the user to sign up, offering either to open the sign-up page or to stop this reminder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// Shown at exit to a user who has not logged in: asks to sign up.
    /// </summary>
    public class ReSignUpForm : Form
    {
        private Label label1;
        private Button btnSignUp;
        private Button btnDontShow;

        public ReSignUpForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sign Up closes without touching ShouldShowResignUpForm, so the reminder stays on.
        /// </summary>
        private void btnSignUp_Click(object sender, EventArgs e)
        {
            Utils.OpenBrowserWindow("http://www.vendor-site.example/signup.php");
            this.Close();
        }

        private void btnDontShow_Click(object sender, EventArgs e)
        {
            // The flag is saved at once, so the choice lasts across runs.
            RSSettings.Current.ShouldShowResignUpForm = false;
            RSSettings.Save();
            this.Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.btnSignUp = new Button();
            this.btnDontShow = new Button();
            this.SuspendLayout();
            this.label1.Bounds = new Rectangle(12, 9, 300, 40);
            this.label1.Text = "Sign up to GalnoTra for free, and keep your drivers and software up to date!";
            this.btnSignUp.Bounds = new Rectangle(12, 55, 100, 23);
            this.btnSignUp.Text = "Sign Up";
            this.btnSignUp.Click += new EventHandler(this.btnSignUp_Click);
            this.btnDontShow.Bounds = new Rectangle(162, 55, 150, 23);
            this.btnDontShow.Text = "Don't show this again";
            this.btnDontShow.Click += new EventHandler(this.btnDontShow_Click);
            this.ClientSize = new Size(324, 90);
            this.Controls.AddRange(new Control[] { this.label1, this.btnSignUp, this.btnDontShow });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GalnoTra";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
