/*
 * Win32 MessageBox codes: buttons and icon are OR-ed into the type argument, and the returned code
 * is cast back to MessageBoxResult.
 */
namespace DevExpress.Dialogs.Core.Base {
    internal enum MessageBoxButtons : uint {
        OK = 0,
        YESNO = 4
    }

    internal enum MessageBoxIcon : uint {
        ICONEXCLAMATION = 0x30
    }

    internal enum MessageBoxResult {
        OK = 1,
        Yes = 6,
        No = 7
    }
}
