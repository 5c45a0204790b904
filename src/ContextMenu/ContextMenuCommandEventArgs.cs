/*
 * Carries one context menu command to event handlers: its numeric id, its name, the focused shell
 * object, and a way to run the command's default behaviour.
 */
using System;
using DevExpress.Dialogs.Core.Items;
namespace DevExpress.Dialogs.Core.ContextMenu {
    public class ContextMenuCommandEventArgs : EventArgs {
        readonly Action defaultAction;
        public ContextMenuCommandEventArgs(int commandId, string commandName, IShellObject focusedObject, Action defaultAction) {
            CommandName = commandName;
            CommandId = commandId;
            FocusedObject = focusedObject;
            this.defaultAction = defaultAction;
        }
        public string CommandName { get; private set; }
        public int CommandId { get; private set; }
        public IShellObject FocusedObject { get; private set; }
        /// <summary>
        /// Runs the delegate supplied to the constructor; the class never calls it itself, so the
        /// default behaviour runs only when a handler calls this.
        /// </summary>
        public void DoDefaultAction() {
            defaultAction(); 
        }
    }
}
