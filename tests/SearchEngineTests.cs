/*
 * Checks SearchEngine against the Windows Search classes: a search over a temporary scope yields a
 * results folder whose parsing name is the search-ms string built from the typed terms and the
 * scope, empty text yields null, and PROPVARIANT has its native field offsets.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Base.Structures;
using DevExpress.Dialogs.Core.Search;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace DevExpress.Dialogs.Core.Tests {
    public class SearchEngineTests {
        /// <summary>
        /// Need not exist: ILCreateFromPath builds an ID list for any path.
        /// </summary>
        readonly string folderPath = Path.Combine(Path.GetTempPath(), "scope");

        [Fact]
        public void SearchReturnsTheResultsFolderOfTheScopeAndQuery() {
            using(var engine = new SearchEngine()) {
                var results = engine.Search(DialogsShellHelper.CreateShellFolder(NativeMethods.Shell.ILCreateFromPath(folderPath), IntPtr.Zero), "report 2024");
                string resultsName;
                NativeMethods.Shell.SHGetNameFromIDList(results.AbsolutePidl, SIGDN.DESKTOPABSOLUTEPARSING, out resultsName);
                // "report" parses as neither bool, long nor double, so it is String; the numeric
                // term parses as long, so it is Integer, and each gets its default-property
                // prefix.
                Assert.Equal("search-ms:query=System.Generic.String:report System.Generic.Integer:2024&crumb=location:" + folderPath, resultsName);
            }
        }

        [Fact]
        public void TheDefaultPropertyVariantHasTheNativeLayout() {
            // Offset 8 plus two pointers gives 24 bytes in a 64-bit process and 16 in a 32-bit
            // one.
            Assert.Equal(8, Marshal.OffsetOf<PROPVARIANT>("pwszVal").ToInt32());
            Assert.Equal(8 + 2 * IntPtr.Size, Marshal.SizeOf<PROPVARIANT>());
        }

        [Fact]
        public void EmptyTextGivesNoFolder() {
            using(var engine = new SearchEngine()) {
                Assert.Null(engine.Search(DialogsShellHelper.CreateShellFolder(NativeMethods.Shell.ILCreateFromPath(folderPath), IntPtr.Zero), ""));
            }
        }
    }
}
