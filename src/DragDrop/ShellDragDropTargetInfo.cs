/*
 * Bundles a drop target's window handle, the shell object at the target and a point into one
 * value, all set only at construction.
 */
using DevExpress.Dialogs.Core.Base.Structures;
using DevExpress.Dialogs.Core.Items;
namespace DevExpress.Dialogs.Core.DragDrop {
    public class ShellDragDropTargetInfo {
        public ShellDragDropTargetInfo(System.IntPtr targetWindowHandle, IShellObject shellObject, POINT point) {
            TargetWindowHandle = targetWindowHandle;
            ShellObject = shellObject;
            Point = point;
        }
        /// <summary>
        /// The setters are private and only the constructor assigns them, so all three values stay
        /// as given.
        /// </summary>
        public POINT Point { get; private set; }
        public System.IntPtr TargetWindowHandle { get; private set; }
        public IShellObject ShellObject { get; private set; }
    }
}
