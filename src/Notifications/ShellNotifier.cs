/*
 * Forwards Windows shell change notifications for tracked folders to one UpdateController per
 * folder. RegisterTrackFolder adds a ListenerCookie to the list and registers the folder's
 * absolute PIDL with SHChangeNotifyRegister, recursively. The shell is asked to post messageNumber
 * to the platform notifier's window handle. The platform notifier routes window messages into
 * WndProc through its WndProcHandler. WndProc locks each notification, reads the event code and
 * the two PIDLs, and hands them to every listener's controller before unlocking. Because
 * registration uses platformShellNotifier.Handle, a notifier must be set, which the constructor
 * does, before RegisterTrackFolder runs.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Constants;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Base.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Dialogs.Core.Notifications {
    /// <summary>
    /// Pairs a tracked folder with its UpdateController and the id returned by the native
    /// registration.
    /// </summary>
    internal class ListenerCookie {
        /// <summary>
        /// Zero means not registered, so UnregisterListenerCore skips the cookie.
        /// </summary>
        public uint notifyId;

        public ListenerCookie(Items.IShellObjectFolder folder, Action refreshImages) {
            Folder = folder;
            UpdateController = new UpdateController(folder, refreshImages);
        }

        public Items.IShellObjectFolder Folder { get; private set; }
        public UpdateController UpdateController { get; private set; }
    }

    internal sealed class ShellNotifier : IDisposable {
        IPlatformNotifier platformShellNotifier;
        /// <summary>
        /// Used both as the callback message when registering and as the filter in WndProc, so both
        /// uses must stay equal.
        /// </summary>
        const int messageNumber = 1224;
        Action refreshImages;
        /// <summary>
        /// Always null; WndProc returns it when unlocking fails.
        /// </summary>
        readonly IntPtr? nullableIntPtr = default(IntPtr?);
        List<ListenerCookie> listeners = new List<ListenerCookie>();

        public ShellNotifier(IPlatformNotifier platformShellNotifier, Action refreshImages) {
            UpdatePlatformNotifier(platformShellNotifier, refreshImages);
        }
        public void UpdatePlatformNotifier(IPlatformNotifier platformShellNotifier, Action refreshImages) {
            // On the first call, made from the constructor, there is no previous notifier to
            // detach from.
            if(this.platformShellNotifier != null) { 
                this.platformShellNotifier.WndProcHandler -= WndProc;
            }
            this.platformShellNotifier = platformShellNotifier;
            this.platformShellNotifier.WndProcHandler += WndProc;
            this.refreshImages = refreshImages;
        }

        IntPtr? WndProc(int message, IntPtr hWnd, IntPtr wParam, IntPtr lParam) {
            if(message == messageNumber) {
                IntPtr pPIDLs;
                long lEvent;
                // The lock yields a pointer to two PIDLs and the event code; a zero handle means
                // nothing could be read, so the message is left unhandled.
                IntPtr hShellNotify = NativeMethods.Shell.SHChangeNotification_Lock(wParam, lParam, out pPIDLs, out lEvent);
                if(hShellNotify == IntPtr.Zero) return null;
                var pidl1 = MarshalHelper.ReadIntPtr(pPIDLs, 0);
                // The second PIDL sits one pointer after the first, for example at byte offset 8
                // in a 64-bit process.
                var pidl2 = MarshalHelper.ReadIntPtr(pPIDLs, MarshalHelper.SizeOf(typeof(IntPtr)));
                var count = listeners.Count;

                for(int i = 0; i < count; i++) {
                    listeners[i].UpdateController.HandleMessage(lEvent, pidl1, pidl2);
                }
                // IntPtr.Zero marks the message as handled once the lock is released; a failed
                // unlock returns null.
                return NativeMethods.Shell.SHChangeNotification_Unlock(hShellNotify) ? IntPtr.Zero : nullableIntPtr;
            }
            return null;
        }

        private void UnregisterListenerCore(ListenerCookie info) {
            // A null cookie (no match in UnregisterTrackFolder) and an already deregistered cookie
            // are both ignored.
            if(info == null || info.notifyId == 0) return;
            NativeMethods.Shell.SHChangeNotifyDeregister(info.notifyId);
            info.notifyId = 0;
        }

        public void UnregisterAll() {
            foreach(var listener in listeners)
            {
                UnregisterListenerCore(listener);
            }
            listeners.Clear();
        }

        public void UnregisterTrackFolder(Items.IShellObjectFolder folder) {
            // Only the first cookie whose Folder equals the argument is deregistered; the cookie
            // stays in the list.
            UnregisterListenerCore(listeners.FirstOrDefault(info => info.Folder.Equals(folder)));
        }

        public void RegisterTrackFolder(Items.IShellObjectFolder folder) {
            var entry = new SHChangeNotifyEntry();
            entry.absolutePidl = folder.AbsolutePidl;
            entry.fRecursive = true;
            var info = new ListenerCookie(folder, refreshImages);
            listeners.Add(info);
            // NewDelivery is why WndProc must lock and unlock each notification. If registration
            // fails and the id is zero, UnregisterListenerCore later skips this cookie.
            info.notifyId = NativeMethods.Shell.SHChangeNotifyRegister(platformShellNotifier.Handle, SHCNEF.InterruptLevel | SHCNEF.ShellLevel | SHCNEF.RecursiveInterrupt | SHCNEF.NewDelivery, SHCNE.ALLEVENTS, messageNumber, 1, new SHChangeNotifyEntry[] { entry  });
        }

        #region IDisposable Support
        bool disposedValue = false;

        /// <summary>
        /// There is no finalizer, so native registrations are removed only through an explicit
        /// Dispose.
        /// </summary>
        void Dispose(bool disposing) {
            if(!disposedValue) {
                if(disposing) {
                    UnregisterAll();
                }
                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        #endregion
    }
}
