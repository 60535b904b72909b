using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// Program tests share the settings file and the service stand-ins' registry: they run alone.
    /// </summary>
    [CollectionDefinition("Program", DisableParallelization = true)]
    public class ProgramCollection { }

    /// <summary>
    /// The program's working folder is its output folder (langs/, settings/); the tests run in
    /// theirs, which holds the same files. Forms run on the test thread, pumped by WaitFor. Each
    /// test starts from an empty service registry (the sc.exe and net stand-ins' settings/services).
    /// </summary>
    public abstract class ProgramTestBase
    {
        protected ProgramTestBase()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            if (Directory.Exists(Path.Combine("settings", "services"))) Directory.Delete(Path.Combine("settings", "services"), true);
        }

        protected static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        protected static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
            var found = parent.Controls.Find(name, true);
            Assert.True(found.Length == 1, name + " found " + found.Length + " times");
            return (T)found[0];
        }

        /// <summary>
        /// Runs an action that opens a modal dialog (a message box or a form), closes the dialog
        /// and returns its message: a message box's text, or what read gives for a form.
        /// </summary>
        protected static string CloseDialogOpenedBy(Action action, Func<Form, string> read = null)
        {
            string seen = null;
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new System.Windows.Forms.Timer() { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    seen = read != null ? read(dialog) : (string)dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
                    dialog.Close();
                };
                timer.Start();
                action();
            }
            return seen;
        }

        protected static void Click(System.Windows.Forms.Control control)
        {
            typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
