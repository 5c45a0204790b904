// Stand-in for the Windows host that the library calls (kernel32, user32, shell32): these machines
// have none. PIDLs are CoTaskMem Unicode strings holding the item's parsing name; windows are
// window procedures kept by handle; the message box is a console prompt.
using DevExpress.Dialogs.Core.Base.ComInterfaces;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Structures;
using DevExpress.Dialogs.Core.Items;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace DevExpress.Dialogs.Core.Base {
    internal static class NativeMethods {
        static readonly Dictionary<IntPtr, Func<IntPtr, int, IntPtr, IntPtr, IntPtr>> windows = new Dictionary<IntPtr, Func<IntPtr, int, IntPtr, IntPtr, IntPtr>>();

        public static ushort GetUserDefaultUILanguage() {
            return (ushort)CultureInfo.CurrentUICulture.LCID;
        }

        public static void GetLocalTime(out SYSTEMTIME time) {
            var now = DateTime.Now;
            time = new SYSTEMTIME { wYear = (ushort)now.Year, wMonth = (ushort)now.Month, wDayOfWeek = (ushort)now.DayOfWeek, wDay = (ushort)now.Day,
                wHour = (ushort)now.Hour, wMinute = (ushort)now.Minute, wSecond = (ushort)now.Second, wMilliseconds = (ushort)now.Millisecond };
        }

        public static int MessageBox(IntPtr hWnd, string text, string caption, uint type) {
            Console.WriteLine(caption);
            Console.WriteLine(text);
            var answer = (Console.ReadLine() ?? string.Empty).Trim().ToLowerInvariant();
            if((type & 0xF) != (uint)MessageBoxButtons.YESNO)
                return (int)MessageBoxResult.OK;
            return (int)(answer == "y" || answer == "yes" ? MessageBoxResult.Yes : MessageBoxResult.No);
        }

        public static IntPtr CreateWindow(Func<IntPtr, int, IntPtr, IntPtr, IntPtr> windowProc) {
            var hWnd = new IntPtr(windows.Count + 1);
            windows.Add(hWnd, windowProc);
            return hWnd;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam) {
            // An unknown handle throws KeyNotFoundException here, while Windows SendMessage
            // returns zero.
            return windows[hWnd](hWnd, msg, wParam, lParam);
        }

        public static class Shell {
            class Registration {
                public IntPtr hWnd;
                public SHCNE events;
                public int message;
                public SHChangeNotifyEntry[] entries;
            }

            static readonly Dictionary<uint, Registration> registrations = new Dictionary<uint, Registration>();
            static readonly Dictionary<IntPtr, long> changes = new Dictionary<IntPtr, long>();
            static uint lastId;

            static string ParsingName(IntPtr pidl) {
                return pidl == IntPtr.Zero ? null : Marshal.PtrToStringUni(pidl);
            }

            /// <summary>
            /// Any path gets an ID list here, existing or not, while Windows ILCreateFromPath
            /// returns null for a path that does not exist.
            /// </summary>
            public static IntPtr ILCreateFromPath(string path) {
                var fullPath = Path.GetFullPath(path);
                if(fullPath != Path.GetPathRoot(fullPath))
                    fullPath = fullPath.TrimEnd(Path.DirectorySeparatorChar);
                return Marshal.StringToCoTaskMemUni(fullPath);
            }

            public static int SHGetNameFromIDList(IntPtr pidl, SIGDN sigdnName, out string name) {
                // sigdnName is ignored and the parsing name is always returned, while Windows
                // gives a different form of the name for each SIGDN value.
                name = ParsingName(pidl);
                return name == null ? HResults.E_FAIL : HResults.S_OK;
            }

            public static bool ILIsEqual(IntPtr pidl1, IntPtr pidl2) {
                return ParsingName(pidl1) == ParsingName(pidl2);
            }

            public static bool ILIsParent(IntPtr parent, IntPtr child, bool immediate) {
                string parentName = ParsingName(parent), childName = ParsingName(child);
                if(parentName == null || childName == null) return false;
                if(immediate) return Path.GetDirectoryName(childName) == parentName;
                return childName.StartsWith(parentName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            }

            /// <summary>
            /// sources is ignored here, while Windows uses it to choose which kinds of change are
            /// reported.
            /// </summary>
            public static uint SHChangeNotifyRegister(IntPtr hwnd, SHCNEF sources, SHCNE events, int msg, int count, SHChangeNotifyEntry[] entries) {
                registrations.Add(++lastId, new Registration { hWnd = hwnd, events = events, message = msg, entries = entries.Take(count).ToArray() });
                return lastId;
            }

            public static bool SHChangeNotifyDeregister(uint id) {
                return registrations.Remove(id);
            }

            public static void SHChangeNotify(SHCNE eventId, IntPtr pidl1, IntPtr pidl2) {
                foreach(var registration in registrations.Values.ToArray()) {
                    if((registration.events & eventId) == 0) continue;
                    bool covered = (pidl1 == IntPtr.Zero && pidl2 == IntPtr.Zero) || registration.entries.Any(entry => Covers(entry, pidl1) || Covers(entry, pidl2));
                    if(!covered) continue;
                    var block = Marshal.AllocHGlobal(2 * IntPtr.Size);
                    Marshal.WriteIntPtr(block, 0, pidl1);
                    Marshal.WriteIntPtr(block, IntPtr.Size, pidl2);
                    changes.Add(block, (long)eventId);
                    SendMessage(registration.hWnd, registration.message, block, new IntPtr(Process.GetCurrentProcess().Id));
                }
            }

            static bool Covers(SHChangeNotifyEntry entry, IntPtr pidl) {
                return pidl != IntPtr.Zero && (ILIsEqual(entry.absolutePidl, pidl) || ILIsParent(entry.absolutePidl, pidl, !entry.fRecursive));
            }

            public static IntPtr SHChangeNotification_Lock(IntPtr hChange, IntPtr procId, out IntPtr pidls, out long eventId) {
                if(!changes.TryGetValue(hChange, out eventId)) {
                    pidls = IntPtr.Zero;
                    return IntPtr.Zero;
                }
                pidls = hChange;
                return hChange;
            }

            public static bool SHChangeNotification_Unlock(IntPtr hLock) {
                if(!changes.Remove(hLock)) return false;
                Marshal.FreeHGlobal(hLock);
                return true;
            }

            public static IShellItemArray SHCreateShellItemArrayFromShellItem(IShellObjectFolder folder) {
                return new ShellItemArray(ParsingName(folder.AbsolutePidl));
            }

            public static int SHGetIDListFromObject(IntPtr unknown, out IntPtr pidl) {
                var shellItem = Marshal.GetObjectForIUnknown(unknown) as ShellItem;
                pidl = shellItem == null ? IntPtr.Zero : Marshal.StringToCoTaskMemUni(shellItem.ParsingName);
                return shellItem == null ? HResults.E_NOINTERFACE : HResults.S_OK;
            }
        }
    }
}
