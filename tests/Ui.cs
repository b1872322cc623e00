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
    /// folder of its own and stubs/ on PATH (and, for the processes it starts, the System Restore
    /// stand-in on LD_LIBRARY_PATH), and answers the modal dialogs it opens.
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
            Environment.SetEnvironmentVariable("LD_LIBRARY_PATH", Stubs);
            Environment.SetEnvironmentVariable("STUBS_OUT", Path.Combine(Stubs, "out"));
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
        /// Works through the next modal dialogs, one step a tick: "field=text" types into a field
        /// of the dialog, a delegate runs on the dialog of its parameter's type, any other text
        /// clicks the button or link of that text. Returns the messages of the clicked dialogs.
        /// </summary>
        public static List<string> Answer(params object[] steps)
        {
            List<string> messages = new List<string>();
            Queue<object> queue = new Queue<object>(steps);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!f.Visible || !f.Modal || queue.Count == 0) continue;
                    if (!Step(f, queue.Peek(), messages)) continue;
                    queue.Dequeue();
                    break;
                }
                if (queue.Count == 0) timer.Dispose();
            };
            timer.Start();
            return messages;
        }

        private static bool Step(Form f, object step, List<string> messages)
        {
            Delegate action = step as Delegate;
            if (action != null)
            {
                if (!action.Method.GetParameters()[0].ParameterType.IsInstanceOfType(f)) return false;
                f.BeginInvoke(action, f);
                return true;
            }
            string[] typed = ((string)step).Split(new[] { '=' }, 2);
            if (typed.Length == 2)
            {
                FieldInfo field = f.GetType().GetField(typed[0], BindingFlags.NonPublic | BindingFlags.Instance);
                if (field == null) return false;
                ((Control)field.GetValue(f)).Text = typed[1];
                return true;
            }
            if (Find(f, typed[0]) == null) return false;
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
            f.BeginInvoke((MethodInvoker)delegate { Click(f, typed[0]); });
            return true;
        }

        /// <summary>
        /// Clicks the button or link of that text in parent.
        /// </summary>
        public static void Click(Control parent, string text)
        {
            Control c = Find(parent, text);
            if (c is LinkLabel)
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)c).Links[0]) });
            else
                ((Button)c).PerformClick();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Handles events until done holds, for up to 10 s.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private static Control Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                if ((c is Button || c is LinkLabel) && c.Text == text) return c;
                Control inner = Find(c, text);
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
