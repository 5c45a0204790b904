/*
 * Bundles the delegates that let generic auto-complete code work with any editor type without
 * knowing its events. Each Subscribe delegate takes the editor and a callback and returns a
 * handler token. That token is what the matching Unsubscribe delegate needs to detach the
 * callback.
 */
using DevExpress.Dialogs.Core.Items;
using System;
using System.Collections.Generic;

namespace DevExpress.Dialogs.Core.Traits {
    internal class FileSystemAutoCompleteEditorTraits<TEditor, TTextChangingHandler, TCurrentFolderChangedHandler> {
        /// <summary>
        /// The callback receives the editor and two strings from the text-changing event.
        /// </summary>
        public readonly Func<TEditor, Action<TEditor, string, string>, TTextChangingHandler> SubscribeTextChangingEvent;
        public readonly Action<TEditor, TTextChangingHandler> UnsubscribeTextChangingEvent;
        /// <summary>
        /// Pushes the computed completion candidates into the editor.
        /// </summary>
        public readonly Action<TEditor, IEnumerable<string>> SetAutoCompleteResult;
        /// <summary>
        /// The callback receives the new current folder.
        /// </summary>
        public readonly Func<TEditor, Action<IShellObjectFolder>, TCurrentFolderChangedHandler> SubscribeCurrentFolderChanged;
        public readonly Action<TEditor, TCurrentFolderChangedHandler> UnsubscribeCurrentFolderChanged;

        public FileSystemAutoCompleteEditorTraits(
            Func<TEditor, Action<TEditor, string, string>, TTextChangingHandler> subscribeTextChangingEvent,
            Action<TEditor, TTextChangingHandler> unsubscribeTextChangingEvent,
            Action<TEditor, IEnumerable<string>> setAutoCompleteResult,
            Func<TEditor, Action<IShellObjectFolder>, TCurrentFolderChangedHandler> subscribeCurrentFolderChanged,
            Action<TEditor, TCurrentFolderChangedHandler> unsubscribeCurrentFolderChanged) {
            SubscribeTextChangingEvent = subscribeTextChangingEvent;
            UnsubscribeTextChangingEvent = unsubscribeTextChangingEvent;
            SetAutoCompleteResult = setAutoCompleteResult;
            SubscribeCurrentFolderChanged = subscribeCurrentFolderChanged;
            UnsubscribeCurrentFolderChanged = unsubscribeCurrentFolderChanged;
        }
    }
}
