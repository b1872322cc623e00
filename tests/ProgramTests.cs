/*
 * Tests start-up, the choice of language, hiding to the tray and coming back, the web pages opened
 * from the tray menu, and the exit path with its download count and sign-up reminder. Results are
 * checked in the form's state, in settings.xml and in the page addresses logged to browser.log.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace talnenor.Tests
{
    public class ProgramTests
    {
        public ProgramTests()
        {
            Ui.Isolate();
        }

        [Fact]
        public void StartShowsMainWindowAndTrayIconAndSavesEnglish()
        {
            RSSettings.Current.CurrentLanguage = "";
            Ui.RunProgram(delegate
            {
                Assert.IsType<Main>(Program.LastForm);
                Assert.True(Program.ni.Visible);
                Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            });
            // An empty language is saved back as "english" once the program has run.
            Assert.Contains("<CurrentLanguage>english</CurrentLanguage>", File.ReadAllText(Ui.SettingsFile));
        }

        [Theory]
        [InlineData("Hebrew", "he-IL")]
        [InlineData("french", "en-US")]
        public void LanguageNameGivesUICulture(string language, string culture)
        {
            RSSettings.Current.CurrentLanguage = language;
            // SetLanguage is private and static, so it is called by reflection. A listed name maps
            // to its culture, and an unlisted one such as french falls back to en-US.
            typeof(Program).GetMethod("SetLanguage", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture.Name);
            // The culture is reset so that later tests on this thread do not inherit it.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void MinimizeAndCloseHideToTrayAndShowBringsBack()
        {
            Ui.RunProgram(delegate
            {
                Form main = Program.LastForm;
                main.WindowState = FormWindowState.Minimized;
                Ui.Pump();
                Assert.False(main.Visible);
                Program.ni.ContextMenu.MenuItems[0].PerformClick();
                Ui.Pump();
                Assert.True(main.Visible);
                // The FormClosing handler cancels the close, so the form is hidden but not
                // disposed and can be shown again.
                main.Close();
                Assert.False(main.Visible);
                Assert.False(main.IsDisposed);
                Program.ni.ContextMenu.MenuItems[0].PerformClick();
                Ui.Pump();
                Assert.Equal(FormWindowState.Normal, main.WindowState);
                Assert.True(main.Visible);
            });
        }

        [Fact]
        public void PaidVersionAndPackzoolaOpenTheirPages()
        {
            File.Delete(Path.Combine(Ui.Stubs, "out/browser.log"));
            Ui.RunProgram(delegate
            {
                Program.ni.ContextMenu.MenuItems[1].PerformClick();
                // The first page is checked while the program runs; the second is read only after
                // it ends.
                Assert.Single(Ui.Recorded("browser.log", 1));
                Program.ni.ContextMenu.MenuItems[2].PerformClick();
            });
            string[] urls = Ui.Recorded("browser.log", 2);
            Assert.Equal("https://www.plimus.com/jsp/buynow.jsp?contractId=CONTRACT_ID&showAlternativePrices=N", urls[0]);
            Assert.Equal("http://www.vendor-site.example/mypack.php", urls[1]);
        }

        [Fact]
        public void ExitAsksCountsDownloadsAndEndsAfterTheSignUpReminder()
        {
            // No username means the user has not logged in, and with the reminder flag set the
            // sign-up form is due at exit.
            RSSettings.Current.Username = "";
            RSSettings.Current.ShouldShowResignUpForm = true;
            // An unstarted downloader in the list makes the exit prompt count one active download.
            Downloader.ActiveDownloaders.Add(new Downloader("http://127.0.0.1/none", "none"));
            try
            {
                Ui.RunProgram(delegate
                {
                    System.Collections.Generic.List<string> asked = Ui.Answer("Cancel");
                    Program.Quit(null, null);
                    Assert.Contains("1 active downloads will be stopped.", asked[0]);
                    // A cancelled prompt leaves the window shown and the auto-scan thread running.
                    Assert.True(Program.LastForm.Visible);
                    Assert.True(scheduled.AutoScanThread.IsAlive);

                    asked = Ui.Answer("OK", "Don't show this again");
                    Program.Quit(null, null);
                    // A confirmed exit is expected to raise two prompts: the confirmation, then
                    // the sign-up reminder, whose Don't-show button clears and saves the flag.
                    Assert.Equal(2, asked.Count);
                });
            }
            finally
            {
                // ActiveDownloaders is static, so the added entry is removed even when an
                // assertion fails, which keeps it out of later tests.
                Downloader.ActiveDownloaders.Clear();
            }
            // After the confirmed exit, the auto-scan thread is expected to end within five
            // seconds.
            Assert.True(scheduled.AutoScanThread.Join(5000));
            Assert.False(RSSettings.Current.ShouldShowResignUpForm);
            Assert.Contains("<ShouldShowResignUpForm>false</ShouldShowResignUpForm>", File.ReadAllText(Ui.SettingsFile));
        }

        [Fact]
        public void SignUpReminderOpensTheSignUpPage()
        {
            File.Delete(Path.Combine(Ui.Stubs, "out/browser.log"));
            Ui.Answer("Sign Up");
            new ReSignUpForm().ShowDialog();
            Assert.Equal(new[] { "http://www.vendor-site.example/signup.php" }, Ui.Recorded("browser.log", 1));
        }
    }
}
