/*
 * Flag sets for drag-and-drop effects, modifier keys and mouse buttons, using the Win32 DROPEFFECT
 * and MK_ key-state bit values so they combine with bitwise OR.
 */
using System;

namespace DevExpress.Dialogs.Core.DragDrop {
    [Flags]
    public enum ShellDragDropEffects {
        None = 0,
        Copy = 0x1,
        Move = 0x2,
        Link = 0x4
    }

    [Flags]
    public enum KeyboardModifiers {
        None = 0,
        Shift = 0x4,
        Control = 0x8,
        Alt = 0x20
    }

    [Flags]
    public enum MouseButtons {
        None = 0,
        Left = 0x1,
        Right = 0x2,
        Middle = 0x10
    }
}
