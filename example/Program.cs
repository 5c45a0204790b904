/*
 * Command-line demo that ties the library together: it builds a shell folder for FOLDER, prints
 * whenever that folder's Refreshed fires, and tracks it with a ShellNotifier backed by an
 * in-process Window. It then accepts NAME through a save-dialog behavior rooted at FOLDER, writes
 * the file on success and announces its creation with SHChangeNotify. Last, it searches FOLDER for
 * TEXT and prints the results folder's parsing name. All three steps run inside the notifier's
 * using block, so the notifier is still alive when the creation is announced.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Notifications;
using DevExpress.Dialogs.Core.Search;
using DevExpress.Dialogs.Core.View.Behaviors;
using System;
using System.IO;

namespace DevExpress.Dialogs.Core.Example {
    class Program {
        /// <summary>
        /// Minimal IPlatformNotifier: the window procedure given to CreateWindow forwards each
        /// message to WndProcHandler, moving the message number to the first argument, and turns a
        /// null answer into zero.
        /// </summary>
        class Window : IPlatformNotifier {
            public Window() {
                Handle = NativeMethods.CreateWindow((hWnd, msg, wParam, lParam) => WndProcHandler(msg, hWnd, wParam, lParam) ?? IntPtr.Zero);
            }
            public IntPtr Handle { get; private set; }
            public event Func<int, IntPtr, IntPtr, IntPtr, IntPtr?> WndProcHandler;
        }

        static void Main(string[] args) {
            // Exactly three arguments are needed; any other count prints the usage and exits
            // before anything is created.
            if(args.Length != 3) {
                Console.WriteLine("Usage: FOLDER NAME TEXT");
                return;
            }
            // Made absolute so the folder's ID list and the save location don't depend on how
            // FOLDER was typed.
            var path = Path.GetFullPath(args[0]);
            var folder = DialogsShellHelper.CreateShellFolder(NativeMethods.Shell.ILCreateFromPath(path), IntPtr.Zero);
            folder.Refreshed += (s, e) => Console.WriteLine("Refreshed: " + path);
            // The lambda is the image-refresh callback; the notifier is disposed only after the
            // save and the search below.
            using(var notifier = new ShellNotifier(new Window(), () => Console.WriteLine("Images refreshed"))) {
                notifier.RegisterTrackFolder(folder);
                Console.WriteLine("Tracking " + path);

                // With both prompts on, the tests expect a new name to ask before creating and an
                // existing one to ask before replacing, answered on the console.
                var behavior = new SaveFileDialogViewTargetBehavior { CreatePrompt = true, OverwritePrompt = true, DialogCaption = "Save As" };
                // The base behavior combines relative names with this path; without it they would
                // resolve against the process's current directory.
                behavior.NavigationController.SetCurrentPath(path);
                var result = behavior.AcceptByFileNames(args[1]);
                Console.WriteLine("Save: " + result.Result + "; FileNames: " + string.Join(", ", behavior.FileNames));
                if(result.Result == AcceptResult.Success) {
                    // FileNames is filled only when acceptance succeeds, so index 0 is the first
                    // accepted full path.
                    File.WriteAllText(behavior.FileNames[0], "Saved by the example." + Environment.NewLine);
                    // Announces the new file with no second ID list, so a registration covering
                    // FOLDER or its children gets a CREATE notification.
                    NativeMethods.Shell.SHChangeNotify(SHCNE.CREATE, NativeMethods.Shell.ILCreateFromPath(behavior.FileNames[0]), IntPtr.Zero);
                }

                using(var engine = new SearchEngine()) {
                    var results = engine.Search(folder, args[2]);
                    // Search can return null, as it does for empty text, so that case is printed
                    // instead of read.
                    if(results == null)
                        Console.WriteLine("No search results folder");
                    else {
                        string resultsName;
                        // The return code is ignored, so a failure leaves resultsName null.
                        NativeMethods.Shell.SHGetNameFromIDList(results.AbsolutePidl, SIGDN.DESKTOPABSOLUTEPARSING, out resultsName);
                        Console.WriteLine("Search results: " + resultsName);
                    }
                }
            }
        }
    }
}
