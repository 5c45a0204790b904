/*
 * Checks that DoDefaultAction calls the callback given as the last constructor argument exactly
 * once. The assembly attribute runs test collections one at a time, since other tests swap the
 * process-wide console streams.
 */
using DevExpress.Dialogs.Core.ContextMenu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DevExpress.Dialogs.Core.Tests {
    public class ContextMenuTests {
        [Fact]
        public void DoDefaultActionRunsTheMenusDefaultAction() {
            int runs = 0;
            var args = new ContextMenuCommandEventArgs(17, "open", null, () => runs++);
            args.DoDefaultAction();
            Assert.Equal(1, runs);
        }
    }
}
