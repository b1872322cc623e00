/*
 * Tests the update path end to end: scanning, downloading a chosen row, offering the install
 * through the balloon and running it after a restore point. They also test the restore-point token
 * when talnenor.exe is started as its own process. Restore points and installs are checked through
 * the lines written to restorepoints.log and installs.log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace talnenor.Tests
{
    public class InstallTests
    {
        private static readonly string RestorePoints = Path.Combine(Ui.Stubs, "out/restorepoints.log");

        public InstallTests()
        {
            Ui.Isolate();
            // Both logs are deleted before each test, so counts and file checks see only that
            // test's runs.
            File.Delete(RestorePoints);
            File.Delete(Path.Combine(Ui.Stubs, "out/installs.log"));
        }

        private static void Balloon(string handler)
        {
            // Calls a private static Program handler by reflection, with a null sender and empty
            // event arguments, as the balloon's own event would.
            typeof(Program).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
        }

        private static void Download(int row)
        {
            Ui.Click(Program.LastForm, "Scan Now");
            Ui.Field<ListView>(Program.LastForm, "lstUpdates").Items[row].Selected = true;
            Ui.Click(Program.LastForm, "Download");
        }

        private static Process Start(string arguments)
        {
            return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "talnenor.exe") + "\" " + arguments) { UseShellExecute = false });
        }

        [Fact]
        public void DownloadOffersTheInstallAndAClickRunsItOnceAfterARestorePoint()
        {
            Ui.RunProgram(delegate
            {
                foreach (int row in new[] { 0, 2 })
                {
                    Download(row);
                    Assert.Single(Downloader.ActiveDownloaders);
                    // Waiting for the Tag also covers the removal from ActiveDownloaders, because
                    // the completion handler removes the entry before it sets the Tag.
                    Ui.WaitFor(() => Program.ni.Tag != null);
                    Assert.Empty(Downloader.ActiveDownloaders);
                    Balloon("ni_BalloonTipClicked");
                    Balloon("ni_BalloonTipClicked");
                }
                // Two downloads, each clicked twice, give four lines: a begin and an end for each
                // install, and none for the repeated clicks.
                Assert.Equal(4, File.ReadAllLines(RestorePoints).Length);
                Assert.Equal(new[] { "display-driver.exe", "media-player.exe" }, Ui.Recorded("installs.log", 2));
            });
        }

        [Fact]
        public void ABalloonClosedWithoutAClickDropsTheInstall()
        {
            Ui.RunProgram(delegate
            {
                Program.ni.Tag = Path.Combine(Path.GetTempPath(), "display-driver.exe");
                Balloon("ni_BalloonTipClosed");
                Assert.Null(Program.ni.Tag);
                Balloon("ni_BalloonTipClicked");
                Assert.False(File.Exists(RestorePoints));
            });
        }

        [Fact]
        public void AFailedDownloadIsToldAndNotOfferedForInstall()
        {
            Ui.RunProgram(delegate
            {
                List<string> told = Ui.Answer("OK");
                Download(1);
                Ui.WaitFor(() => told.Count == 1);
                Assert.StartsWith("The download of http://127.0.0.1:8080/updates/network-driver.exe failed: ", told[0]);
                Assert.Empty(Downloader.ActiveDownloaders);
                // The completion handler returns on an error before setting the Tag, so no install
                // is offered.
                Assert.Null(Program.ni.Tag);
            });
        }

        [Fact]
        public void TheSystemRestoreTokenAloneCreatesARestorePointAndOpensNoWindow()
        {
            Process run = Start("!!systemrestore!!");
            Assert.True(run.WaitForExit(20000));
            Assert.Equal(0, run.ExitCode);
            Assert.Equal(new[] { "1 100 0 GalnoTra update install", "1 101 0 GalnoTra update install" }, File.ReadAllLines(RestorePoints));
        }

        [Fact]
        public void OnlyTheExactTokenRunsTheRestorePoint()
        {
            Process run = Start("!!SystemRestore!!");
            // The process is expected to still be running after five seconds, so a token that
            // differs only in case starts the normal program rather than the restore step.
            Assert.False(run.WaitForExit(5000));
            run.Kill();
            Assert.False(File.Exists(RestorePoints));
        }
    }
}
