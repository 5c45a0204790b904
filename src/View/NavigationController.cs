/*
 * Holds the folder that relative file names resolve against, starting at the process's current
 * directory on creation; SetCurrentPath replaces it without any check.
 */
using System;

namespace DevExpress.Dialogs.Core.View {
    internal class NavigationController {
        public string CurrentPath { get; private set; } = Environment.CurrentDirectory;

        public void SetCurrentPath(string path) {
            CurrentPath = path;
        }
    }
}
