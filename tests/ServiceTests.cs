using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace talnenor.Tests
{
    /// <summary>
    /// Recommend, Login, Forgot password, Scan Now and Other Packable Items, against the web
    /// service stand-in (stubs/RSService.py), which must be running.
    /// </summary>
    public class ServiceTests
    {
        private static readonly string Outbox = Path.Combine(Ui.Stubs, "out/outbox");
        private static readonly string Packs = Path.Combine(Ui.Stubs, "out/packs.txt");

        /// <summary>
        /// xUnit creates a new instance for each test, so this clears the outbox, the pack record
        /// and the stored credentials before every test, leaving it logged out.
        /// </summary>
        public ServiceTests()
        {
            Ui.Isolate();
            if (Directory.Exists(Outbox)) Directory.Delete(Outbox, true);
            File.Delete(Packs);
            RSSettings.Current.Username = "";
            RSSettings.Current.Password = "";
        }

        /// <summary>
        /// Returns null both when no mail was written and when more than one matches, so an extra
        /// mail also fails an equality check.
        /// </summary>
        private static string Mail(string to)
        {
            string[] mails = Directory.Exists(Outbox) ? Directory.GetFiles(Outbox, "*-" + to + ".txt") : new string[0];
            return mails.Length == 1 ? File.ReadAllText(mails[0]) : null;
        }

        /// <summary>
        /// Column 0 is the item's own text, and later columns are its subitems.
        /// </summary>
        private static List<string> Rows(ListView list, int column)
        {
            List<string> rows = new List<string>();
            foreach (ListViewItem item in list.Items) rows.Add(item.SubItems[column].Text);
            return rows;
        }

        /// <summary>
        /// Runs a dialog's click handler directly, as a click on a dialog not shown.
        /// </summary>
        private static void Press(Form form, string handler)
        {
            // The handler gets null for both sender and event arguments.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        [Fact]
        public void RecommendRefusesAnEmptyFriendThenMailsTheRecommendation()
        {
            RSSettings.Current.Username = "anna@example.com";
            List<string> asked = null;
            Ui.RunProgram(delegate
            {
                // Only button and link steps add a message, and it is the text of the dialog
                // clicked. Here [0] is the recommend dialog's title, [1] is the refusal for the
                // empty receiver, [2] is the title again, and [3] is the confirmation.
                asked = Ui.Answer("txtReceiver=", "Send Recommendation", "OK", "txtReceiver=carl@example.net", "txtComments=Try it", "Send Recommendation", "OK");
                Ui.Click(Program.LastForm, "Recommend");
            });
            Assert.Equal("Please write sender and receiver emails", asked[1]);
            Assert.Equal("Recommendation Sent", asked[3]);
            Assert.Equal("To: carl@example.net\nSubject: anna@example.com recommends GalnoTra\n\nTry it\n", Mail("carl@example.net"));
        }

        [Fact]
        public void LoginTellsAnEmptyFieldAndARefusalThenStoresTheUser()
        {
            List<string> asked = null;
            Ui.RunProgram(delegate
            {
                // The messages are Login [0], the empty-password notice [1], Login [2], the
                // refusal of ben's address with anna's password [3], and the last Login [4], which
                // succeeds.
                asked = Ui.Answer("txtEmail=ben@example.org", "Login", "OK", "txtPassword=anna-pass", "Login", "OK", "txtPassword=ben-pass", "Login");
                Ui.Click(Program.LastForm, "Login");
                // Checked inside steps, while the program still runs with the user just stored.
                Assert.True(RSSettings.Current.ValidateUserFree());
            });
            Assert.Equal("Please write your email and password", asked[1]);
            Assert.Equal("Wrong email or password", asked[3]);
            Assert.Contains("<Username>ben@example.org</Username>", File.ReadAllText(Ui.SettingsFile));
        }

        [Fact]
        public void ForgotPasswordFromTheLoginLinkMailsTheTrimmedAddress()
        {
            List<string> asked = null;
            Ui.RunProgram(delegate
            {
                // The trailing space in the first address is deliberate. The messages are the
                // login dialog's title [0], the forgot dialog's title [1], the confirmation [2],
                // and Cancel on the login dialog [3], which lets the program end.
                asked = Ui.Answer("Forgot password?", "txt_FPEmailAddress=anna@example.com ", "txt_FPRetypeEmailAddress=anna@example.com", "Send Request", "OK", "Cancel");
                Ui.Click(Program.LastForm, "Login");
            });
            Assert.Equal("Password has been sent to anna@example.com", asked[2]);
            Assert.Contains("Your password is anna-pass", Mail("anna@example.com"));
        }

        [Theory]
        [InlineData(" ", " ", "Email address is empty")]
        [InlineData("anna@example", "anna@example", "Please enter valid email address")]
        [InlineData("anna@example.com", "ann@example.com", "Please re-type valid email address")]
        [InlineData("nobody@example.com", "nobody@example.com", "Emailid not present.")]
        [InlineData("ben@example.org", "ben@example.org", "Mail could not be sent. Please try again!")]
        public void ForgotPasswordRefusesBadAddressesAndTellsEachAnswer(string email, string retyped, string told)
        {
            ForgotPassword form = new ForgotPassword();
            Ui.Field<TextBox>(form, "txt_FPEmailAddress").Text = email;
            Ui.Field<TextBox>(form, "txt_FPRetypeEmailAddress").Text = retyped;
            if (told.StartsWith("Mail could not")) File.WriteAllText(Outbox, "");
            List<string> asked = Ui.Answer("OK");
            try
            {
                Press(form, "btn_FPSendRequest_Click");
            }
            finally
            {
                File.Delete(Outbox);
            }
            // The single OK step means exactly one message is expected.
            Assert.Equal(new[] { told }, asked);
        }

        [Fact]
        public void AnUnreachableServiceIsToldByEachDialogThatCallsIt()
        {
            string url = RSSettings.Current.ServiceUrl;
            // Port 1 on the loopback address has nothing listening, so every request fails. The
            // old URL is put back in the finally block.
            RSSettings.Current.ServiceUrl = "http://127.0.0.1:1/RSService.php";
            ForgotPassword forgot = new ForgotPassword();
            Ui.Field<TextBox>(forgot, "txt_FPEmailAddress").Text = Ui.Field<TextBox>(forgot, "txt_FPRetypeEmailAddress").Text = "anna@example.com";
            RecommendGalnoTra recommend = new RecommendGalnoTra();
            Ui.Field<TextBox>(recommend, "txtEmail").Text = Ui.Field<TextBox>(recommend, "txtReceiver").Text = "carl@example.net";
            LoginRS login = new LoginRS();
            Ui.Field<TextBox>(login, "txtEmail").Text = Ui.Field<TextBox>(login, "txtPassword").Text = "anna-pass";
            AddToPack add = new AddToPack();
            // Gives the add handler an item to send.
            add.ItemID = 5;
            List<string> asked = Ui.Answer("OK", "OK", "OK", "OK");
            string refused;
            try
            {
                // A direct request to the same URL supplies the expected text, so each of the four
                // dialogs must show that same WebException message.
                refused = Assert.Throws<WebException>(() => WebRequest.Create(RSSettings.Current.ServiceUrl).GetResponse()).Message;
                Press(forgot, "btn_FPSendRequest_Click");
                Press(recommend, "btnSubmit_Click");
                Press(login, "btnLogin_Click");
                Press(add, "btnAdd_Click");
            }
            finally
            {
                RSSettings.Current.ServiceUrl = url;
            }
            Assert.Equal(new[] { refused, refused, refused, refused }, asked);
        }

        [Fact]
        public void ScanNowListsTheUpdatesOfTheScan()
        {
            Ui.RunProgram(delegate
            {
                Ui.Click(Program.LastForm, "Scan Now");
                Assert.Equal(new[] { "Display adapter driver 8.1", "Network adapter driver 2.4", "Media player 12.0" }, Rows(Ui.Field<ListView>(Program.LastForm, "lstUpdates"), 0));
            });
        }

        [Fact]
        public void AutoScanListsTheUpdatesOnItsInterval()
        {
            // Settings are shared, so the interval is set back to 60 in the finally block.
            RSSettings.Current.AutoScanInterval = 0.01;
            try
            {
                Ui.RunProgram(delegate
                {
                    ListView updates = Ui.Field<ListView>(Program.LastForm, "lstUpdates");
                    // Each Pump handles events for about half a second, so this waits up to about
                    // five seconds for the scan to fill the list.
                    for (int i = 0; i < 10 && updates.Items.Count == 0; i++) Ui.Pump();
                    Assert.Equal(3, updates.Items.Count);
                });
            }
            finally
            {
                RSSettings.Current.AutoScanInterval = 60;
            }
        }

        /// <summary>
        /// Places a left MouseDown 5 pixels inside column 2 of the given row, so the handler sees a
        /// position within that cell.
        /// </summary>
        private static void ClickAddToPack(OtherPackableItems form, int row)
        {
            ListView list = Ui.Field<ListView>(form, "lstResultsOther");
            System.Drawing.Rectangle cell = list.Items[row].SubItems[2].Bounds;
            typeof(OtherPackableItems).GetMethod("lstResultsOther_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { list, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0) });
        }

        [Fact]
        public void OtherPackableItemsLeavesOutArchivedAndHiddenItemsAndAddsToThePack()
        {
            // Uses a unique temporary folder, so the archive and hidden folders start out holding
            // only the two files written below.
            string folders = Path.Combine(Path.GetTempPath(), "galnotra-info-" + Guid.NewGuid());
            RSSettings.Current.ArchiveDirectory = Path.Combine(folders, "archive");
            RSSettings.Current.HiddenDirectory = Path.Combine(folders, "hidden");
            Directory.CreateDirectory(RSSettings.Current.ArchiveDirectory);
            Directory.CreateDirectory(RSSettings.Current.HiddenDirectory);
            // Items with these ids are expected to be missing from the listing.
            File.WriteAllText(Path.Combine(RSSettings.Current.ArchiveDirectory, "a.xml"), "<item id=\"102\" />");
            File.WriteAllText(Path.Combine(RSSettings.Current.HiddenDirectory, "h.xml"), "<item id=\"201\" />");
            RSSettings.Current.Username = "anna@example.com";
            RSSettings.Current.Password = "anna-pass";
            List<string> listed = null, asked = null;
            try
            {
                Ui.RunProgram(delegate
                {
                    Ui.Click(Program.LastForm, "Scan Now");
                    // Steps: read the listing and click the third row's cell, click Add in the
                    // dialog that opens (asked[0]), then OK on its notice (asked[1]), then close
                    // the list.
                    asked = Ui.Answer((Action<OtherPackableItems>)delegate (OtherPackableItems form)
                    {
                        listed = Rows(Ui.Field<ListView>(form, "lstResultsOther"), 1);
                        ClickAddToPack(form, 2);
                    }, "Add", "OK", (Action<OtherPackableItems>)delegate (OtherPackableItems form) { form.Close(); });
                    Ui.Click(Program.LastForm, "Other Packable Items");
                });
            }
            finally
            {
                // Clearing both folders keeps later tests from reading the deleted directories.
                RSSettings.Current.ArchiveDirectory = RSSettings.Current.HiddenDirectory = "";
                Directory.Delete(folders, true);
            }
            Assert.Equal(new[] { "Display adapter", "Sound card", "Archive manager" }, listed);
            Assert.Equal("Archive manager was added to your pack", asked[1]);
            // Waits for one recorded line, which holds the logged-in user and the item's id.
            Assert.Equal(new[] { "anna@example.com 5" }, Ui.Recorded("packs.txt", 1));
        }

        [Fact]
        public void AddToPackAsksAUserNotLoggedInToLogInAndAddsNothing()
        {
            OtherPackableItems form = new OtherPackableItems();
            form.ServerXml = File.ReadAllText(Path.Combine(Ui.Stubs, "RSService/scan.xml"));
            int listed = 0;
            List<string> asked = Ui.Answer((Action<OtherPackableItems>)delegate (OtherPackableItems f)
            {
                listed = Ui.Field<ListView>(f, "lstResultsOther").Items.Count;
                ClickAddToPack(f, 0);
            }, "Cancel", (Action<OtherPackableItems>)delegate (OtherPackableItems f) { f.Close(); });
            form.ShowDialog();
            Assert.Equal(5, listed);
            Assert.Equal(new[] { "Login to GalnoTra" }, asked);
            // The constructor deleted the pack record, so its absence shows that nothing was
            // added.
            Assert.False(File.Exists(Packs));
        }
    }
}
