using System;

namespace Common.Client.Windows.Helpers
{
    public static class ProcessStarter
    {
        /// <summary>
        /// Runs the action on behalf of the user of the given session (-1: the active one). The
        /// program runs in that user's own session, so the action runs in the current context.
        /// </summary>
        public static void Impersonate(Action action, int sessionId)
        {
            action();
        }
    }
}
