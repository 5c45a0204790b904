/*
 * Results of accepting typed file names: AcceptResult names the outcome, AcceptResultInfo pairs it
 * with the text as typed, and FilePathInfo holds one candidate path with whether it is usable and
 * whether a file already exists there.
 */
namespace DevExpress.Dialogs.Core.View.Behaviors {
    internal enum AcceptResult {
        Success,
        BadFileName,
        Navigation,
        NotCreateFile,
        NotOverwrite
    }

    internal class AcceptResultInfo {
        public AcceptResultInfo(AcceptResult result, string fileName) {
            Result = result;
            FileName = fileName;
        }
        /// <summary>
        /// FileName holds the original input string, not a resolved path.
        /// </summary>
        public AcceptResult Result { get; private set; }
        public string FileName { get; private set; }
    }

    internal class FilePathInfo<T> {
        public FilePathInfo(T filePath, bool isValid, bool isPathExist) {
            FilePath = filePath;
            IsValid = isValid;
            IsPathExist = isPathExist;
        }
        public T FilePath { get; private set; }
        public bool IsValid { get; private set; }
        public bool IsPathExist { get; private set; }
    }
}
