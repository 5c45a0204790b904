/*
 * Supplies the window handle that notifications go to, plus an event that receives each window
 * message as message, hWnd, wParam and lParam, with an optional result.
 */
using System;

namespace DevExpress.Dialogs.Core.Notifications {
    public interface IPlatformNotifier {
        IntPtr Handle { get; }
        event Func<int, IntPtr, IntPtr, IntPtr, IntPtr?> WndProcHandler;
    }
}
