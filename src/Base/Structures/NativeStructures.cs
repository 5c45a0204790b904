/*
 * Structs laid out in field order to match their native counterparts, for passing to shell,
 * variant and time calls.
 */
using DevExpress.Dialogs.Core.Base.Enums;
using System;
using System.Runtime.InteropServices;

namespace DevExpress.Dialogs.Core.Base.Structures {
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SHChangeNotifyEntry {
        public IntPtr absolutePidl;
        /// <summary>
        /// A bool field marshals as a 4-byte Win32 BOOL; false limits an entry to the folder and
        /// its direct children.
        /// </summary>
        public bool fRecursive;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROPVARIANT {
        /// <summary>
        /// vt plus three reserved ushorts fill 8 bytes, so pwszVal starts at offset 8, as the
        /// layout test checks.
        /// </summary>
        public VARENUM vt;
        public ushort wReserved1;
        public ushort wReserved2;
        public ushort wReserved3;
        /// <summary>
        /// Points to a null-terminated UTF-16 string when vt is VT_LPWSTR.
        /// </summary>
        public IntPtr pwszVal;
        public IntPtr padding; // the rest of the value union (a BLOB is a count and a pointer)
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SYSTEMTIME {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}
