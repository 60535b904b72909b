/*
 * Abstract base with one operation, SwitchToInputDesktopIfNeeded, which each subclass must supply.
 */
namespace Common.Client.Helpers
{
    using System.Security.Principal;

    public abstract class DesktopHelper
    {
        public abstract void SwitchToInputDesktopIfNeeded();
    }
}
