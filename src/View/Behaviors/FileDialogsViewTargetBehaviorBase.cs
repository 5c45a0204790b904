/*
 * AcceptByFileNames splits the typed text into names, lets a subclass narrow them in
 * GetItemsForWork, resolves each against NavigationController.CurrentPath into a FilePathInfo, and
 * hands all of them to the subclass's EndOfAcceptByFileNames. Only a Success result lets
 * SetResultItemsCore store the paths in FileNames; otherwise FileNames keeps its earlier value and
 * the failing result is returned. The message helpers show localized texts through
 * NativeMethods.MessageBox under DialogCaption.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Dialogs.Core.View.Behaviors {
    internal abstract class FileDialogsViewTargetBehaviorBase {
        public string DialogCaption { get; set; }
        public NavigationController NavigationController { get; private set; } = new NavigationController();
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public string[] FileNames { get; private set; } = new string[0];

        public AcceptResultInfo AcceptByFileNames(string fileNames) {
            // ToArray runs File.Exists once per name, so the check and the stored paths see the
            // same infos.
            var infos = GetItemsForWork(SplitFileNames(fileNames)).Select(CreateFilePathInfo).ToArray();
            var result = EndOfAcceptByFileNames(infos, fileNames);
            if(result.Result != AcceptResult.Success)
                return result;
            return SetResultItemsCore(infos.Select(info => info.FilePath), fileNames);
        }

        static string[] SplitFileNames(string fileNames) {
            // "\"a.txt\" \"b.txt\"" gives a.txt and b.txt; text without quotes gives one trimmed
            // name, so "  x.txt " becomes x.txt, while "" inside quotes gives an empty name that
            // is marked invalid.
            var quotedNames = Regex.Matches(fileNames, "\"([^\"]*)\"").Cast<Match>().Select(match => match.Groups[1].Value).ToArray();
            return quotedNames.Length > 0 ? quotedNames : new string[] { fileNames.Trim() };
        }

        FilePathInfo<string> CreateFilePathInfo(string fileName) {
            // Blank names and names with invalid path characters stay as typed, marked invalid and
            // not existing.
            if(string.IsNullOrWhiteSpace(fileName) || fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return new FilePathInfo<string>(fileName, false, false);
            // A rooted fileName replaces CurrentPath, which the absolute-path test relies on;
            // relative parts such as .. are not normalized.
            var filePath = Path.Combine(NavigationController.CurrentPath, fileName);
            return new FilePathInfo<string>(filePath, true, File.Exists(filePath));
        }

        /// <summary>
        /// The base keeps every name; an override can drop some before any path is built.
        /// </summary>
        protected virtual T[] GetItemsForWork<T>(T[] separateInfos) {
            return separateInfos;
        }

        protected abstract AcceptResultInfo EndOfAcceptByFileNames(IEnumerable<FilePathInfo<string>> infos, string originFileName);

        protected virtual AcceptResultInfo SetResultItemsCore(IEnumerable<string> paths, string originString) {
            FileNames = paths.ToArray();
            return new AcceptResultInfo(AcceptResult.Success, originString);
        }

        protected MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            // OR-s button and icon codes into the type argument and casts the returned code back.
            return (MessageBoxResult)NativeMethods.MessageBox(IntPtr.Zero, text, caption, (uint)buttons | (uint)icon);
        }

        protected void ShowWarningMessage(string fileName, DialogsStringId id) {
            // fileName fills {0}; DialogCaption is null unless set.
            ShowMessageBox(string.Format(DialogsLocalizer.GetString(id), fileName), DialogCaption, MessageBoxButtons.OK, MessageBoxIcon.ICONEXCLAMATION);
        }
    }
}
