/*
 * Thin wrappers over System.Runtime.InteropServices.Marshal; two of them skip inputs that have
 * nothing to release.
 */
using System;
using System.Runtime.InteropServices;

namespace DevExpress.Dialogs.Core.Base.Helpers {
    internal static class MarshalHelper {
        public static IntPtr ReadIntPtr(IntPtr ptr, int offset) {
            return Marshal.ReadIntPtr(ptr, offset);
        }
        public static int SizeOf(Type type) {
            return Marshal.SizeOf(type);
        }
        /// <summary>
        /// Marshal.ReleaseComObject throws ArgumentException for an object that is not a COM
        /// wrapper, so plain managed objects are skipped.
        /// </summary>
        public static void ReleaseComObject(object comObject) {
            if(Marshal.IsComObject(comObject))
                Marshal.ReleaseComObject(comObject);
        }
        /// <summary>
        /// A zero pointer has nothing to release and is skipped.
        /// </summary>
        public static void Release(IntPtr unknown) {
            if(unknown != IntPtr.Zero)
                Marshal.Release(unknown);
        }
        public static T GetTypedObjectForIUnknown<T>(IntPtr unknown) {
            return (T)Marshal.GetObjectForIUnknown(unknown);
        }
        /// <summary>
        /// The returned pointer carries a new reference that the caller must drop with
        /// Marshal.Release.
        /// </summary>
        public static IntPtr GetIUnknownForObject(object obj) {
            return Marshal.GetIUnknownForObject(obj);
        }
        /// <summary>
        /// Allocates a null-terminated UTF-16 copy in COM task memory, to be freed with
        /// Marshal.FreeCoTaskMem.
        /// </summary>
        public static IntPtr StringToPointer(string value) {
            return Marshal.StringToCoTaskMemUni(value);
        }
    }
}
