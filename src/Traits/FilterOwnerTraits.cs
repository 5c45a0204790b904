/*
 * Lets generic code react to an editor's filter changes through a subscribe delegate, which
 * returns a handler token, and an unsubscribe delegate, which takes that token back.
 */
using System;
using DevExpress.Dialogs.Core.Behaviors;

namespace DevExpress.Dialogs.Core.Traits {
    internal class FilterOwnerTraits<TEditor, TFilterChangedHandler, TCollectionItem> {
        /// <summary>
        /// The callback receives the new filter for the collection's item type.
        /// </summary>
        public readonly Func<TEditor, Action<IFilter<TCollectionItem>>, TFilterChangedHandler> SubscribeFilterChanged;
        public readonly Action<TEditor, TFilterChangedHandler> UnsubscribeFilterChanged;
        
        public FilterOwnerTraits(Func<TEditor, Action<IFilter<TCollectionItem>>, TFilterChangedHandler> subscribeFilterChanged, Action<TEditor, TFilterChangedHandler> unsubscribeFilterChanged) {
            SubscribeFilterChanged = subscribeFilterChanged;
            UnsubscribeFilterChanged = unsubscribeFilterChanged;
        }
    }
}
