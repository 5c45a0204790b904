/*
 * Lets generic code fill an editor's item list on demand. SubscribeQueryItems hooks a callback
 * that receives the editor when it asks for items. AddItems pushes items into it, and
 * UnsubscribeQueryItems detaches with the returned token.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Dialogs.Core.Traits {
    internal class QueryableCollectionTraits<TEditor, TQueryHandler, TCollectionItem> {
        /// <summary>
        /// The returned handler is the token UnsubscribeQueryItems needs later.
        /// </summary>
        public readonly Func<TEditor, Action<TEditor>, TQueryHandler> SubscribeQueryItems;
        public readonly Action<TEditor, TQueryHandler> UnsubscribeQueryItems;
        public readonly Action<TEditor, IEnumerable<TCollectionItem>> AddItems;
        public QueryableCollectionTraits(Func<TEditor, Action<TEditor>, TQueryHandler> subscribeQueryItems, Action<TEditor, TQueryHandler> unsubscribeQueryItems, Action<TEditor, IEnumerable<TCollectionItem>> addItems) {
            SubscribeQueryItems = subscribeQueryItems;
            UnsubscribeQueryItems = unsubscribeQueryItems;
            AddItems = addItems;
        }
    }
    
    /// <summary>
    /// String-item form of the traits, used for lists of typed file names.
    /// </summary>
    internal class TypedFileNamesEditorTraits<TEditor, TQueryHandler> : QueryableCollectionTraits<TEditor, TQueryHandler, string> {
        public TypedFileNamesEditorTraits(Func<TEditor, Action<TEditor>, TQueryHandler> subscribeQueryItems, Action<TEditor, TQueryHandler> unsubscribeQueryItems, Action<TEditor, IEnumerable<string>> addItems)
            : base(subscribeQueryItems, unsubscribeQueryItems, addItems) {
        }
    }
}
