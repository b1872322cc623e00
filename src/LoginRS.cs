/*
 * Checks an email and password against the web service and, on success, stores both in the
 * settings file and closes with OK; a link opens the forgot-password dialog. Enter triggers Login
 * and Esc cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using talnenor.galnotra;

namespace talnenor
{
    /// <summary>
    /// Logs the user in through the web service and stores the username and password.
    /// </summary>
    public class LoginRS : Form
    {
        private Label label1;
        private Label label2;
        private TextBox txtEmail;
        private TextBox txtPassword;
        private Button btnLogin;
        private Button btnCancel;
        private LinkLabel lnkForgotPassword;

        public LoginRS()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Only the email is trimmed; the password is sent and stored exactly as typed.
            string email = txtEmail.Text.Trim();
            if (email == "" || txtPassword.Text == "")
            {
                MessageBox.Show("Please write your email and password", "Login");
                return;
            }
            string answer;
            try
            {
                answer = new GalnoTraServices().register_login(email, txtPassword.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Login");
                return;
            }
            // Only the answer "1" counts as success; any other string, empty included, is treated
            // as wrong credentials and nothing is stored.
            if (answer != "1")
            {
                MessageBox.Show("Wrong email or password", "Login");
                return;
            }
            RSSettings.Current.Username = email;
            RSSettings.Current.Password = txtPassword.Text;
            // Saving after both fields are set writes them to settings.xml, so later runs and the
            // add-to-pack call reuse them.
            RSSettings.Save();
            this.DialogResult = DialogResult.OK;
        }

        private void lnkForgotPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            new ForgotPassword().ShowDialog(this);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtEmail = new TextBox();
            this.txtPassword = new TextBox();
            this.btnLogin = new Button();
            this.btnCancel = new Button();
            this.lnkForgotPassword = new LinkLabel();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Email:";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Text = "Password:";
            this.txtEmail.Bounds = new Rectangle(80, 12, 200, 20);
            this.txtPassword.Location = new Point(80, 38);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(200, 20);
            this.btnLogin.Bounds = new Rectangle(80, 66, 75, 23);
            this.btnLogin.Text = "Login";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Bounds = new Rectangle(205, 66, 75, 23);
            this.btnCancel.Text = "Cancel";
            this.lnkForgotPassword.AutoSize = true;
            this.lnkForgotPassword.Location = new Point(80, 97);
            this.lnkForgotPassword.Text = "Forgot password?";
            this.lnkForgotPassword.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkForgotPassword_LinkClicked);
            this.AcceptButton = this.btnLogin;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(294, 120);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.txtEmail, this.txtPassword, this.btnLogin, this.btnCancel, this.lnkForgotPassword });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Login to GalnoTra";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
