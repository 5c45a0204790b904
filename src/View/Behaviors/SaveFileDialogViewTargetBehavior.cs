/*
 * Decides how a save dialog accepts a file name; only the first path or item is ever used. Prompts
 * checks in order that the name is valid, that the folder allows writing, and then asks the
 * matching question. A new file gets the create prompt, while an existing file gets the overwrite
 * prompt and a read-only check. A denied write permission lets the user jump to the user profile
 * folder instead.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace DevExpress.Dialogs.Core.View.Behaviors {
    internal class SaveFileDialogViewTargetBehavior : FileDialogsViewTargetBehaviorBase {
        public bool CreatePrompt { get; set; }
        public bool OverwritePrompt { get; set; }

        /// <summary>
        /// First throws InvalidOperationException on an empty sequence, so at least one info is
        /// expected.
        /// </summary>
        protected override AcceptResultInfo EndOfAcceptByFileNames(IEnumerable<FilePathInfo<string>> infos, string originFileName) {
            var processedResult = infos.First();
            return Prompts(processedResult.IsValid, processedResult.IsPathExist, processedResult.FilePath, originFileName);
        }
        AcceptResultInfo Prompts(bool validFileName, bool fileExists, string fileName, string originFileName) {
            if(!validFileName)
                return new AcceptResultInfo(AcceptResult.BadFileName, fileName);

            var isWritePermissionSet = IsWritePermissionSet(fileName);
            // A null result, meaning permission could not be determined, is treated as allowed;
            // only a definite false shows the message.
            if(isWritePermissionSet.HasValue && !isWritePermissionSet.Value) {
                var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var result = ShowMessageBox(string.Format(DialogsLocalizer.GetString(DialogsStringId.SaveFileDialogFolderWritePermissionMessage), fileName, System.IO.Path.GetFileName(userProfile)), DialogCaption, MessageBoxButtons.YESNO, MessageBoxIcon.ICONEXCLAMATION);
                // Answering Yes navigates to the user profile folder and returns Navigation; any
                // other answer returns BadFileName.
                if(result == MessageBoxResult.Yes) {
                    NavigationController.SetCurrentPath(userProfile);
                    return new AcceptResultInfo(AcceptResult.Navigation, fileName);
                }
                return new AcceptResultInfo(AcceptResult.BadFileName, fileName);
            }
            AcceptResult promptResult;
            if(!fileExists) {
                promptResult = AcceptResult.Success;
                // Without CreatePrompt a new file is accepted silently; answering No gives
                // NotCreateFile.
                if(CreatePrompt) {
                    var userResult = ShowMessageBox(string.Format(DialogsLocalizer.GetString(DialogsStringId.CreatePromptMessage), fileName), DialogsLocalizer.GetString(DialogsStringId.PromptMessagesCaption), MessageBoxButtons.YESNO, MessageBoxIcon.ICONEXCLAMATION);
                    promptResult = userResult == MessageBoxResult.Yes ? AcceptResult.Success : AcceptResult.NotCreateFile;
                }
            }
            else {
                promptResult = AcceptResult.Success;
                if(OverwritePrompt) {
                    var userResult = ShowMessageBox(string.Format(DialogsLocalizer.GetString(DialogsStringId.OverwritePromptMessage), fileName), DialogsLocalizer.GetString(DialogsStringId.PromptMessagesCaption), MessageBoxButtons.YESNO, MessageBoxIcon.ICONEXCLAMATION);
                    promptResult = (userResult == MessageBoxResult.Yes) ? AcceptResult.Success : AcceptResult.NotOverwrite;
                }
                // The read-only check runs only once overwriting is accepted, so a declined
                // overwrite returns NotOverwrite without the warning.
                if(promptResult == AcceptResult.Success && (new System.IO.FileInfo(fileName).IsReadOnly)) {
                    ShowWarningMessage(fileName, DialogsStringId.FileIsReadOnlyMessage);
                    return new AcceptResultInfo(AcceptResult.BadFileName, fileName);
                }
            }
            return new AcceptResultInfo(promptResult, fileName);
        }
        /// <summary>
        /// Returns true when a rule granting WriteData names an account the current user is in role
        /// of, and false when no rule matches. It returns null when the directory does not exist or
        /// any step throws.
        /// </summary>
        private static bool? IsWritePermissionSet(string filePath) {
            try {
                var directoryName = System.IO.Path.GetDirectoryName(filePath);
                if(!System.IO.Directory.Exists(directoryName))
                    return null;
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(directoryName);
                DirectorySecurity ds = dir.GetAccessControl();
                // Both explicit and inherited rules are read, with identities translated to
                // NTAccount names.
                var accessRules = ds.GetAccessRules(true, true, typeof(NTAccount));
                using(WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
                    WindowsPrincipal principal = new WindowsPrincipal(identity);
                    foreach(AuthorizationRule rule in accessRules) {
                        // A rule is matched by its WriteData bit, so for example a rule granting
                        // Modify also matches because Modify includes WriteData.
                        if(rule is FileSystemAccessRule fsAccessRule && (fsAccessRule.FileSystemRights & FileSystemRights.WriteData) > 0) {
                            NTAccount ntAccount = rule.IdentityReference as NTAccount;
                            if(ntAccount != null) {
                                // IsInRole accepts the account name whether it names the user or a
                                // group.
                                if(principal.IsInRole(ntAccount.Value))
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch {
                return null;
            }
        }
        protected override AcceptResultInfo SetResultItemsCore(IEnumerable<string> paths, string originString) {
            // Only the first path is kept, so a save dialog yields a single result.
            var singlePath = new string[] { paths.First() };
            return base.SetResultItemsCore(singlePath, originString);
        }
        protected override T[] GetItemsForWork<T>(T[] separateInfos) {
            // Takes the first element only; an empty array throws IndexOutOfRangeException.
            return new T[] { separateInfos[0]  };
        }
    }
}
