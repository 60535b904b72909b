using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program's tests share process-wide state with the others (working folder, settings, language
// caches, service registry), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// The program's working folder is its output folder (langs/, settings/); the tests run in
    /// theirs, which holds the same files. Forms run on the test thread, pumped by WaitFor, with
    /// the WinForms synchronization context that Application.Run would install.
    /// </summary>
    public abstract class ProgramTestBase
    {
        protected ProgramTestBase()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        protected static void UseFormsContext()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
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

        /// <summary>
        /// The one control of that name, once it is in the form (panels come in as the form's
        /// background work ends).
        /// </summary>
        protected static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
            WaitFor(() => parent.Controls.Find(name, true).Length > 0);
            var found = parent.Controls.Find(name, true);
            Assert.True(found.Length == 1, name + " found " + found.Length + " times");
            return (T)found[0];
        }

        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
