using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RemoteSupport.Tests.Program
{
    /// <summary>
    /// The program's working folder is its output folder (langs/, settings/); the tests run in
    /// theirs, which holds the same files. Forms run on the test thread, pumped by WaitFor.
    /// </summary>
    public abstract class ProgramTestBase
    {
        protected ProgramTestBase()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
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

        protected static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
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
