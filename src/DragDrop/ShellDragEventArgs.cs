/*
 * Defines two event argument types for shell drag operations. The first pairs a COM data object
 * with target details, allowed drop effects, keyboard modifiers and mouse buttons. The second
 * carries only a window handle, a point and an array of shell objects.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using DevExpress.Dialogs.Core.Base.Structures;
using DevExpress.Dialogs.Core.Items;
namespace DevExpress.Dialogs.Core.DragDrop {
    public class ShellDragEventArgs : EventArgs {
        /// <summary>
        /// Stores each argument unchanged; the private setters mean the values stay fixed for the
        /// object's lifetime.
        /// </summary>
        public ShellDragEventArgs(IDataObject dataObject, ShellDragDropTargetInfo targetInfo, ShellDragDropEffects allowedEffects, KeyboardModifiers keyboardMdifiers, MouseButtons mouseButtons) {
            DataObject = dataObject;
            AllowedEffects = allowedEffects;
            KeyboardModifiers = keyboardMdifiers;
            MouseButtons = mouseButtons;
            TargetInfo = targetInfo;
        }
        public IDataObject DataObject { get; private set; }
        public ShellDragDropEffects AllowedEffects { get; private set; }
        public KeyboardModifiers KeyboardModifiers { get; private set; }
        public MouseButtons MouseButtons { get; private set; }
        public ShellDragDropTargetInfo TargetInfo { get; private set; }
    }
    /// <summary>
    /// Unlike ShellDragEventArgs, carries no data object, effects, modifiers or buttons.
    /// </summary>
    public class ShellInternalDragEventArgs : EventArgs {
        public ShellInternalDragEventArgs(IntPtr windowHandle, POINT point, IShellObject[] shellObjects) {
            WindowHandle = windowHandle;
            Point = point;
            ShellObjects = shellObjects;
        }
        public IntPtr WindowHandle { get; private set; }
        public POINT Point { get; private set; }
        /// <summary>
        /// The array reference is stored as passed, so whoever else holds that array can still
        /// change its elements.
        /// </summary>
        public IShellObject[] ShellObjects { get; private set; }
    }
}
