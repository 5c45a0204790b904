/*
 * Shell items identified by an absolute ID list; a folder adds Refreshed, which Refresh raises
 * synchronously and which UpdateController triggers when a change touches the folder or a direct
 * child.
 */
using System;

namespace DevExpress.Dialogs.Core.Items {
    public interface IShellObject {
        IntPtr AbsolutePidl { get; }
    }

    public interface IShellObjectFolder : IShellObject {
        void Refresh();
        event EventHandler Refreshed;
    }

    internal class ShellFolder : IShellObjectFolder {
        public ShellFolder(IntPtr absolutePidl, IntPtr messagesProvider) {
            AbsolutePidl = absolutePidl;
            MessagesProvider = messagesProvider;
        }
        public IntPtr AbsolutePidl { get; private set; }
        public IntPtr MessagesProvider { get; private set; }
        public event EventHandler Refreshed;
        public void Refresh() {
            // With no subscribers, Refresh does nothing.
            Refreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
