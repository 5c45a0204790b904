/*
 * Generic filter contract over items of type T; it declares no members.
 */
namespace DevExpress.Dialogs.Core.Behaviors {
    public interface IFilter<T> {
    }
}
