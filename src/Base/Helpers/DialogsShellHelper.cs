/*
 * Creates a ShellFolder for an absolute ID list and a messages-provider handle, exposed only as
 * IShellObjectFolder; the ID list is stored, neither copied nor freed.
 */
using DevExpress.Dialogs.Core.Items;
using System;

namespace DevExpress.Dialogs.Core.Base.Helpers {
    internal static class DialogsShellHelper {
        public static IShellObjectFolder CreateShellFolder(IntPtr pidl, IntPtr messagesProvider) {
            return new ShellFolder(pidl, messagesProvider);
        }
    }
}
