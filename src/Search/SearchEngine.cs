/*
 * Runs Windows Search queries over a shell folder and returns the result as a new shell folder.
 * The constructor builds one shared IQueryParser for the SystemIndex catalog in the user's UI
 * language and sets its default properties. If any of those steps fails, canSearch stays false and
 * Search always returns null. Each Search call creates a search factory, scopes it to the folder,
 * parses and resolves the text into a condition, then takes the resulting shell item. It turns
 * that item into a PIDL and wraps it through DialogsShellHelper.CreateShellFolder with
 * MessagesProvider. The parser is released by Dispose or, failing that, by the finalizer.
 */
using DevExpress.Dialogs.Core.Base;
using DevExpress.Dialogs.Core.Base.ComInterfaces;
using DevExpress.Dialogs.Core.Base.Constants;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Helpers;
using DevExpress.Dialogs.Core.Base.Structures;
using DevExpress.Dialogs.Core.Items;
using System;
namespace DevExpress.Dialogs.Core.Search
{
    internal class SearchEngine : IDisposable
    {
        #region static part
        /// <summary>
        /// Each pair is applied as an SQMO_DEFAULT_PROPERTY option: Item2 names the structured
        /// query type and Item1 is the property value for it; the trailing null characters are
        /// explicit string terminators.
        /// </summary>
        static Tuple<string, string>[] queryParserProperties = new Tuple<string, string>[]
        {
            Tuple.Create<string, string>("System.Generic.String\0", "System.StructuredQueryType.String\0"),
            Tuple.Create<string, string>("System.Generic.Integer\0", "System.StructuredQueryType.Integer\0"),
            Tuple.Create<string, string>("System.Generic.DateTime\0", "System.StructuredQueryType.DateTime\0"),
            Tuple.Create<string, string>("System.Generic.Boolean\0", "System.StructuredQueryType.Boolean\0"),
            Tuple.Create<string, string>("System.Generic.FloatingPoint\0", "System.StructuredQueryType.FloatingPoint\0")
        };

        /// <summary>
        /// Returns null when the manager, the parser or its initialization fails; the manager is
        /// released on every path once created.
        /// </summary>
        static IQueryParser CreateQueryParser() {
            var queryParserManager = (IQueryParserManager)new QueryParserManager();
            if(queryParserManager == null)
                return null;

            IntPtr queryParserUnk = IntPtr.Zero;

            // A nonzero HRESULT is a failure, and the parser comes back as a raw IUnknown pointer
            // that still needs a typed wrapper.
            var hr = queryParserManager.CreateLoadedParser("SystemIndex", NativeMethods.GetUserDefaultUILanguage(), ref Interfaces.IQueryParserGuid, out queryParserUnk);
            if(hr != 0) {
                MarshalHelper.ReleaseComObject(queryParserManager);
                return null;
            }

            var queryParser = MarshalHelper.GetTypedObjectForIUnknown<IQueryParser>(queryParserUnk);

            hr = InitializeQueryParser(queryParserManager, queryParser);

            MarshalHelper.ReleaseComObject(queryParserManager);
            MarshalHelper.Release(queryParserUnk);

            if(hr != 0) {
                if(queryParser != null)
                    MarshalHelper.ReleaseComObject(queryParser);
                return null;
            }
            return queryParser;
        }

        /// <summary>
        /// Runs InitializeOptions first, then sets each default property in table order; the first
        /// failing HRESULT is returned and the remaining steps are skipped.
        /// </summary>
        static int InitializeQueryParser(IQueryParserManager queryParserManager, IQueryParser queryParser) {
            var hr = queryParserManager.InitializeOptions(false, true, queryParser);
            // Because the loop also tests hr, a failure on the third pair means the fourth and
            // fifth are never set.
            for(int i = 0; i < queryParserProperties.Length && hr == 0; i++) {
                PROPVARIANT propvariantAsUnicodeString = default(PROPVARIANT);
                InitPropVariantFromString(queryParserProperties[i].Item1, ref propvariantAsUnicodeString);
                hr = queryParser.SetMultiOption(STRUCTURED_QUERY_MULTIOPTION.SQMO_DEFAULT_PROPERTY, queryParserProperties[i].Item2, ref propvariantAsUnicodeString);
            }
            return hr;
        }
        
        /// <summary>
        /// Tags the variant as a wide-string pointer and points it at the marshalled copy of the
        /// name.
        /// </summary>
        static void InitPropVariantFromString(string propertyName, ref PROPVARIANT propvariant) {
            propvariant.vt = VARENUM.VT_LPWSTR;
            propvariant.pwszVal = MarshalHelper.StringToPointer(propertyName);
        }

        /// <summary>
        /// Wraps the single folder in a shell item array as the search scope; returns false if the
        /// array is not created or SetScope fails.
        /// </summary>
        static bool SetScope(IShellObjectFolder folder, ISearchFolderItemFactory searchFactory) {
            var scopeArray = NativeMethods.Shell.SHCreateShellItemArrayFromShellItem(folder);
            if(scopeArray == null) return false;
            var hr = searchFactory.SetScope(scopeArray);
            MarshalHelper.ReleaseComObject(scopeArray);
            return hr == 0;
        }

        /// <summary>
        /// Chains Parse, GetQuery, Resolve and SetCondition; each failing step releases the objects
        /// obtained so far and returns false.
        /// </summary>
        static bool SetCondition(string text, ISearchFolderItemFactory searchFactory, IQueryParser queryParser) {
            var conditionFactory = (IConditionFactory)new ConditionFactory();
            if(conditionFactory == null) return false;
            IQuerySolution querySolution = null;
            var hr = queryParser.Parse(text, null, out querySolution);
            if(hr != 0) {
                MarshalHelper.ReleaseComObject(conditionFactory);
                return false;
            }

            ICondition mainCondition = null;
            IEntity entity = null;
            hr = querySolution.GetQuery(out mainCondition, ref entity);

            if(hr != 0) {
                MarshalHelper.ReleaseComObject(conditionFactory);
                MarshalHelper.ReleaseComObject(querySolution);
                return false;
            }
            ICondition condition = null;
            var localTime = new SYSTEMTIME();
            // Resolve uses the current local time as its reference point for relative date terms
            // in the query.
            NativeMethods.GetLocalTime(out localTime);
            // SQRO_DONT_SPLIT_WORDS tells the resolver to keep words as parsed rather than
            // splitting them.
            hr = querySolution.Resolve(mainCondition, STRUCTURED_QUERY_RESOLVE_OPTION.SQRO_DONT_SPLIT_WORDS, ref localTime, out condition);

            if(hr != 0) {
                MarshalHelper.ReleaseComObject(conditionFactory);
                MarshalHelper.ReleaseComObject(querySolution);
                MarshalHelper.ReleaseComObject(mainCondition);
                return false;
            }
            hr = searchFactory.SetCondition(condition);
            MarshalHelper.ReleaseComObject(conditionFactory);
            MarshalHelper.ReleaseComObject(querySolution);
            MarshalHelper.ReleaseComObject(mainCondition);
            MarshalHelper.ReleaseComObject(condition);

            return hr == 0;
        }
        #endregion


        readonly IQueryParser queryParser;
        readonly bool canSearch;

        public SearchEngine() {
            queryParser = CreateQueryParser();
            canSearch = queryParser != null;
        }

        public IShellObjectFolder Search(IShellObjectFolder scope, string text) {
            // Empty or null text, or a parser that could not be built, gives no search folder.
            if(!canSearch || string.IsNullOrEmpty(text)) return null;
            var searchFactory = (ISearchFolderItemFactory)new SearchFolderItemFactory();
            if(searchFactory == null) return null;
            IShellItem resultShellItem = null;
            // The nesting means the condition is set only after the scope succeeds, and a result
            // is fetched only when both succeed.
            if(SetScope(scope, searchFactory))
            {
                if(SetCondition(text, searchFactory, queryParser))
                {
                    resultShellItem = GetResult(searchFactory);
                }
            }
            // The factory is released whether or not a result was produced.
            MarshalHelper.ReleaseComObject(searchFactory);
            if(resultShellItem != null)
            {
                // The item is passed as IUnknown to SHGetIDListFromObject to get its PIDL, which
                // CreateShellFolder then wraps.
                var iUnknownForResultItem = MarshalHelper.GetIUnknownForObject(resultShellItem);
                MarshalHelper.ReleaseComObject(resultShellItem);

                IntPtr resultItemPIDL;
                NativeMethods.Shell.SHGetIDListFromObject(iUnknownForResultItem, out resultItemPIDL);
                MarshalHelper.Release(iUnknownForResultItem);
                return DialogsShellHelper.CreateShellFolder(resultItemPIDL, MessagesProvider);
            }
            return null;
        }

        private IShellItem GetResult(ISearchFolderItemFactory searchFactory) {
            IShellItem resultItem = null;
            // The HRESULT is not checked; Search treats a null item as no result.
            searchFactory.GetShellItem(ref Interfaces.IShellItemGuid, out resultItem);
            return resultItem;
        }
        
        /// <summary>
        /// Handed to CreateShellFolder for each result, so it has to be set before Search runs to
        /// take effect.
        /// </summary>
        public IntPtr MessagesProvider { get; set; }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The parser is released on both the Dispose and the finalizer paths, and disposedValue
        /// stops a second release.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if(!disposedValue) {
                if(disposing) {
                }
                if(queryParser != null) MarshalHelper.ReleaseComObject(queryParser);
                disposedValue = true;
            }
        }

        ~SearchEngine() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
