/*
 * Handles one shell change notification at a time: image and association changes call
 * refreshImages, and any other event whose first or second ID list is the folder or a direct child
 * calls the folder's Refresh.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Items;
using System;

namespace DevExpress.Dialogs.Core.Notifications {
    internal class UpdateController {
        readonly IShellObjectFolder folder;
        readonly Action refreshImages;

        public UpdateController(IShellObjectFolder folder, Action refreshImages) {
            this.folder = folder;
            this.refreshImages = refreshImages;
        }

        public void HandleMessage(long eventId, IntPtr pidl1, IntPtr pidl2) {
            // The tests below compare exact values, so a combined event such as UPDATEIMAGE |
            // CREATE falls through to the folder check.
            var shellEvent = (SHCNE)eventId;
            if(shellEvent == SHCNE.UPDATEIMAGE || shellEvent == SHCNE.ASSOCCHANGED) {
                refreshImages();
                return;
            }
            if(IsFolderOrItsItem(pidl1) || IsFolderOrItsItem(pidl2))
                folder.Refresh();
        }

        bool IsFolderOrItsItem(IntPtr pidl) {
            // An event may carry only one ID list; a zero one never matches.
            if(pidl == IntPtr.Zero) return false;
            // With immediate set, folder /a matches /a/b.txt but not /a/b/c.txt.
            return NativeMethods.Shell.ILIsEqual(folder.AbsolutePidl, pidl) || NativeMethods.Shell.ILIsParent(folder.AbsolutePidl, pidl, true);
        }
    }
}
