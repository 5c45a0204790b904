/*
 * Runs SaveFileDialogViewTargetBehavior in a fresh temporary folder holding old.txt, feeding
 * prompt answers through Console.In and capturing prompt text from Console.Out, which
 * NativeMethods.MessageBox uses. Each test builds a behavior with CreateBehavior, calls
 * AcceptByFileNames and checks the result, FileNames and the captured text. xUnit creates a new
 * instance per test, so each test gets its own folder; Dispose restores the console and deletes
 * the folder.
 */
using DevExpress.Dialogs.Core.View.Behaviors;
using System;
using System.IO;
using Xunit;

namespace DevExpress.Dialogs.Core.Tests {
    public class SaveFileDialogTests : IDisposable {
        /// <summary>
        /// A new GUID name keeps folders of separate runs apart.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Saved before redirection so Dispose can restore it.
        /// </summary>
        readonly TextWriter consoleOut = Console.Out;

        public SaveFileDialogTests() {
            File.WriteAllText(Path.Combine(folder, "old.txt"), "old");
            Console.SetOut(output);
        }
        public void Dispose() {
            Console.SetOut(consoleOut);
            foreach(var file in Directory.GetFiles(folder))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(folder, true);
        }

        SaveFileDialogViewTargetBehavior CreateBehavior(bool createPrompt, bool overwritePrompt, string answer) {
            // The answer becomes the one line the prompt reads; an empty answer gives No at a
            // yes/no prompt.
            Console.SetIn(new StringReader(answer + "\n"));
            var behavior = new SaveFileDialogViewTargetBehavior { CreatePrompt = createPrompt, OverwritePrompt = overwritePrompt };
            behavior.NavigationController.SetCurrentPath(folder);
            return behavior;
        }

        [Fact]
        public void AcceptsANewFileInTheCurrentFolder() {
            var behavior = CreateBehavior(false, false, "");
            Assert.Equal(AcceptResult.Success, behavior.AcceptByFileNames("new.txt").Result);
            Assert.Equal(new[] { Path.Combine(folder, "new.txt") }, behavior.FileNames);
            // With both prompts off, nothing is printed.
            Assert.Equal("", output.ToString());
        }

        [Theory]
        [InlineData(true, false, "new.txt", "n", "NotCreateFile")]
        [InlineData(true, false, "new.txt", "Yes", "Success")]
        [InlineData(false, true, "old.txt", "y", "Success")]
        [InlineData(false, true, "old.txt", "n", "NotOverwrite")]
        public void PromptsDecideByTheAnswer(bool createPrompt, bool overwritePrompt, string name, string answer, string expected) {
            // Rows: new.txt with the create prompt gives NotCreateFile for "n" and Success for
            // "Yes", lowercased to "yes"; old.txt with the overwrite prompt gives Success for "y"
            // and NotOverwrite for "n".
            var behavior = CreateBehavior(createPrompt, overwritePrompt, answer);
            Assert.Equal(expected, behavior.AcceptByFileNames(name).Result.ToString());
            // Expects the prompt to name the full path.
            Assert.Contains(Path.Combine(folder, name), output.ToString());
            // FileNames stays empty unless acceptance succeeds.
            Assert.Equal(expected == "Success" ? 1 : 0, behavior.FileNames.Length);
        }

        [Fact]
        public void ReadOnlyFileIsRefusedWithAWarning() {
            var path = Path.Combine(folder, "old.txt");
            // Expects BadFileName and the read-only warning even with both prompts off.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            var behavior = CreateBehavior(false, false, "");
            Assert.Equal(AcceptResult.BadFileName, behavior.AcceptByFileNames("old.txt").Result);
            Assert.Contains(path + "\nThis file is set to read-only.", output.ToString());
        }

        [Fact]
        public void BlankTextIsABadFileNameWithoutPrompt() {
            var behavior = CreateBehavior(true, true, "y");
            // "   " has no quotes, trims to an empty name and is marked invalid, so the "y" answer
            // is never read.
            Assert.Equal(AcceptResult.BadFileName, behavior.AcceptByFileNames("   ").Result);
            Assert.Equal("", output.ToString());
        }

        [Fact]
        public void OnlyTheFirstQuotedNameIsAccepted() {
            var behavior = CreateBehavior(false, false, "");
            // Both names are split out, yet only a.txt is expected in FileNames.
            Assert.Equal(AcceptResult.Success, behavior.AcceptByFileNames("\"a.txt\" \"b.txt\"").Result);
            Assert.Equal(new[] { Path.Combine(folder, "a.txt") }, behavior.FileNames);
        }

        [Fact]
        public void AbsolutePathIsTakenAsItIs() {
            var path = Path.Combine(folder, "abs.txt");
            var behavior = CreateBehavior(false, false, "");
            // CurrentPath moves to the temp root, yet the rooted path must come back unchanged.
            behavior.NavigationController.SetCurrentPath(Path.GetTempPath());
            behavior.AcceptByFileNames(path);
            Assert.Equal(new[] { path }, behavior.FileNames);
        }
    }
}
