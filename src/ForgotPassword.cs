/*
 * Takes an email address typed twice, checks that it is present, well-formed and the same in both
 * boxes, then asks the web service client to send a password reminder and reports its reply. Each
 * failed check shows an alert, focuses the box to correct and leaves the form open. The service
 * call is retried once after a one-second pause; a second failure shows the exception text and
 * also leaves the form open.
 */
using System;
using System.Windows.Forms;
using talnenor.galnotra;

namespace talnenor
{
    public partial class ForgotPassword : Form
    {
        public ForgotPassword()
        {
            InitializeComponent();
        }

        private void btn_FPSendRequest_Click(object sender, EventArgs e)
        {
            
            string retString;
            System.Text.RegularExpressions.Regex email_check = new System.Text.RegularExpressions.Regex(@"^[^@]+@([-\w]+\.)+[A-Za-z]{2,4}$");
            if (txt_FPEmailAddress.Text.Trim() == "")
            {
                MessageBox.Show("Email address is empty", "Alert");
                txt_FPEmailAddress.Focus();
            }
            else if (!email_check.IsMatch(txt_FPEmailAddress.Text.Trim()))
            {
                MessageBox.Show("Please enter valid email address", "Alert");
                txt_FPEmailAddress.Focus();
            }
            else if (txt_FPEmailAddress.Text.Trim() != txt_FPRetypeEmailAddress.Text.Trim())
            {
                MessageBox.Show("Please re-type valid email address", "Alert");
                txt_FPRetypeEmailAddress.Focus();
            }
            else
            {
                String email = txt_FPEmailAddress.Text.Trim();

                GalnoTraServices rs = new GalnoTraServices();

                rs.Url = RSSettings.Current.ServiceUrl;
                try
                {
                    retString = rs.register_forgotpassword(email);
                }
                catch
                {
                    // The first exception is discarded and only the retry's exception is reported.
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        retString = rs.register_forgotpassword(email);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Mail failure");
                        return;
                    }
                }
                

                // "0" means sending failed, "1" sent and "2" unknown address; any other reply
                // shows no message.
                if (retString == "0")
                {
                    MessageBox.Show("Mail could not be sent. Please try again!", "Mail failure");

                }
                else if (retString == "1")
                {
                    MessageBox.Show("Password has been sent to " + email, "Success");
                }
                else if (retString == "2")
                {
                    MessageBox.Show("Emailid not present.", "Invalid mailid");
                }

                // Reached after any reply, so the form closes whether or not the mail went out.
                this.Close();
            }
        }

        private void btn_FPCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
