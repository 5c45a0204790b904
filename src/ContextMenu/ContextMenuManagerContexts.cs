/*
 * Holds two fixed string keys naming context menu contexts, items and view.
 */
namespace DevExpress.Dialogs.Core.ContextMenu {
    static class ContextMenuManagerContexts {
        public static readonly string ItemsMenuContext = "itemsMenuContext";
        public static readonly string ViewContext = "viewContext";
    }
}
