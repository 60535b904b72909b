/*
 * A tree view that turns on the native control's double-buffered extended style as soon as its
 * window handle exists, before base handling runs.
 */
using System;

using Common.Client.Windows;

namespace RemoteSupport.Controls
{
    class BufferedTreeView : System.Windows.Forms.TreeView
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            NativeMethods.SendMessage(Handle, (int)NativeMethods.Message.TVM_SETEXTENDEDSTYLE, (IntPtr)NativeMethods.TVS_EX_DOUBLEBUFFER, (IntPtr)NativeMethods.TVS_EX_DOUBLEBUFFER);
            base.OnHandleCreated(e);
        }
    }
}
