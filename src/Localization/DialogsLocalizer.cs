/*
 * Maps each message ID to an English template whose {0}, and in one case {1}, string.Format fills
 * in the callers; ShowWarningMessage passes the file name as {0}.
 */
namespace DevExpress.Dialogs.Core.Localization {
    internal enum DialogsStringId {
        PromptMessagesCaption,
        CreatePromptMessage,
        OverwritePromptMessage,
        FileIsReadOnlyMessage,
        SaveFileDialogFolderWritePermissionMessage
    }

    internal static class DialogsLocalizer {
        public static string GetString(DialogsStringId id) {
            switch(id) {
                case DialogsStringId.PromptMessagesCaption:
                    return "Confirm Save As";
                case DialogsStringId.CreatePromptMessage:
                    return "{0} doesn't exist.\nDo you want to create it?";
                case DialogsStringId.OverwritePromptMessage:
                    return "{0} already exists.\nDo you want to replace it?";
                case DialogsStringId.FileIsReadOnlyMessage:
                    return "{0}\nThis file is set to read-only.\nTry again with a different file name.";
                case DialogsStringId.SaveFileDialogFolderWritePermissionMessage:
                    return "{0}\nYou don't have permission to save in this location.\nDo you want to save in the {1} folder instead?";
            }
            // An ID without a case falls back to its enum name, or to its number when undefined:
            // (DialogsStringId)99 gives "99".
            return id.ToString();
        }
    }
}
