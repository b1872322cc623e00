using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace talnenor.Tests
{
    /// <summary>
    /// Runs GalnoTra's own start (Program.Main) in the test process, with its settings in a
    /// folder of its own and stubs/ on PATH, and answers the modal dialogs it opens.
    /// </summary>
    internal static class Ui
    {
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        public static string SettingsFile;

        /// <summary>
        /// Called by each test class before RSSettings is first read.
        /// </summary>
        public static void Isolate()
        {
            if (SettingsFile != null) return;
            string config = Path.Combine(Path.GetTempPath(), "galnotra-tests-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            SettingsFile = Path.Combine(config, "GalnoTra/settings.xml");
            Directory.CreateDirectory(Path.Combine(Stubs, "out"));
        }

        /// <summary>
        /// Starts the program, runs steps once the main window shows, and returns when the
        /// program has ended; steps that do not end it are followed by a quit without prompts.
        /// </summary>
        public static void RunProgram(Action steps)
        {
            Exception failure = null;
            EventHandler idle = null;
            idle = delegate
            {
                if (Program.LastForm == null || !Program.LastForm.Visible) return;
                Application.Idle -= idle;
                try { steps(); }
                catch (Exception ex) { failure = ex; }
                if (!Program.LastForm.IsDisposed)
                {
                    bool reminder = RSSettings.Current.ShouldShowResignUpForm;
                    RSSettings.Current.ShouldShowResignUpForm = false;
                    Program.ForceQuit = true;
                    Program.Quit(null, null);
                    RSSettings.Current.ShouldShowResignUpForm = reminder;
                }
            };
            Program.LastForm = null;
            Application.Idle += idle;
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Program.ForceQuit = false;
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        /// <summary>
        /// Clicks the buttons of those texts in the next modal dialogs; returns their messages.
        /// </summary>
        public static List<string> Answer(params string[] buttons)
        {
            List<string> messages = new List<string>();
            Queue<string> queue = new Queue<string>(buttons);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Visible || !f.Modal || queue.Count == 0) continue;
                    Button b = Find(f, queue.Peek());
                    if (b == null) continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    queue.Dequeue();
                    b.PerformClick();
                    break;
                }
                if (queue.Count == 0) timer.Dispose();
            };
            timer.Start();
            return messages;
        }

        public static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private static Button Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button && c.Text == text) return (Button)c;
                Button inner = Find(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>
        /// Lines that a stand-in recorded in stubs/out/name, waiting up to 10 s for count of them.
        /// </summary>
        public static string[] Recorded(string name, int count)
        {
            string file = Path.Combine(Stubs, "out/" + name);
            for (int i = 0; i < 100 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++)
                Thread.Sleep(100);
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }
    }
}
