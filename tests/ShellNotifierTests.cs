/*
 * Tests the shell notifier against a real native window and real temporary folders A and B, which
 * are registered for tracking when each test instance is built. Each test raises a shell change
 * notification and then checks counters that the folder and image refresh callbacks increment.
 * Dispose releases the notifier and deletes the folder tree.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Items;
using DevExpress.Dialogs.Core.Notifications;
using System;
using System.IO;
using Xunit;

namespace DevExpress.Dialogs.Core.Tests {
    public class ShellNotifierTests : IDisposable {
        /// <summary>
        /// Test double that backs IPlatformNotifier with a real window; its procedure counts
        /// messages with id 1224, then forwards every message to the handler the notifier
        /// subscribed.
        /// </summary>
        class Window : IPlatformNotifier {
            public int ChangeMessages;
            public Window() {
                Handle = NativeMethods.CreateWindow((hWnd, msg, wParam, lParam) => {
                    if(msg == 1224) ChangeMessages++;
                    // A null result from the handler becomes IntPtr.Zero, because the native
                    // procedure must return a value.
                    return WndProcHandler(msg, hWnd, wParam, lParam) ?? IntPtr.Zero;
                });
            }
            public IntPtr Handle { get; private set; }
            public event Func<int, IntPtr, IntPtr, IntPtr, IntPtr?> WndProcHandler;
            /// <summary>
            /// Calls the handler directly with zero parameters and skips the native window, so the
            /// handler's raw result, including null, can be checked.
            /// </summary>
            public IntPtr? Send(int msg) {
                return WndProcHandler(msg, Handle, IntPtr.Zero, IntPtr.Zero);
            }
        }

        readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly Window window = new Window();
        readonly ShellNotifier notifier;
        readonly IShellObjectFolder a, b;
        /// <summary>
        /// xUnit builds a new instance for each test, so these counters start at zero every time.
        /// </summary>
        int aRefreshes, bRefreshes, imageRefreshes;

        public ShellNotifierTests() {
            notifier = new ShellNotifier(window, () => imageRefreshes++);
            a = TrackFolder("A");
            b = TrackFolder("B");
            a.Refreshed += (s, e) => aRefreshes++;
            b.Refreshed += (s, e) => bRefreshes++;
        }
        public void Dispose() {
            notifier.Dispose();
            Directory.Delete(root, true);
        }

        IShellObjectFolder TrackFolder(string name) {
            // Creates the directory before converting it to an ID list and registers it before
            // returning, so the constructor's Refreshed handlers belong to a tracked folder.
            var folder = DialogsShellHelper.CreateShellFolder(NativeMethods.Shell.ILCreateFromPath(Directory.CreateDirectory(Path.Combine(root, name)).FullName), IntPtr.Zero);
            notifier.RegisterTrackFolder(folder);
            return folder;
        }

        static void ReportCreated(params string[] path) {
            var file = Path.Combine(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            // The file and its parent directories are written first, so the ID list points at an
            // existing item.
            NativeMethods.Shell.SHChangeNotify(SHCNE.CREATE, NativeMethods.Shell.ILCreateFromPath(file), IntPtr.Zero);
        }

        [Fact]
        public void FileCreatedInATrackedFolderRefreshesThatFolderOnly() {
            ReportCreated(root, "A", "new.txt");
            Assert.Equal(1, aRefreshes);
            Assert.Equal(0, bRefreshes);
        }

        [Fact]
        public void DeepChangeIsDeliveredButDoesNotRefresh() {
            // The file is three levels below A, so the window gets the change but A must not count
            // as refreshed.
            ReportCreated(root, "A", "x", "y", "deep.txt");
            Assert.Equal(1, window.ChangeMessages);
            Assert.Equal(0, aRefreshes);
        }

        [Fact]
        public void ImageChangeRefreshesImages() {
            NativeMethods.Shell.SHChangeNotify(SHCNE.UPDATEIMAGE, IntPtr.Zero, IntPtr.Zero);
            Assert.NotEqual(0, imageRefreshes);
            Assert.Equal(0, aRefreshes + bRefreshes);
        }

        [Fact]
        public void UnregisteredAndDisposedTrackingGetsNothing() {
            notifier.UnregisterTrackFolder(a);
            ReportCreated(root, "A", "one.txt");
            Assert.Equal(0, aRefreshes);
            // After Dispose, window messages must stop as well, so both B's refreshes and
            // ChangeMessages stay zero.
            notifier.Dispose();
            ReportCreated(root, "B", "two.txt");
            Assert.Equal(0, bRefreshes + window.ChangeMessages);
        }

        [Fact]
        public void OtherMessagesAreNotHandled() {
            // The handler returns null for a message it does not handle.
            Assert.Null(window.Send(15));
        }
    }
}
