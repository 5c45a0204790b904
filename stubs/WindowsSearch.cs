// Stand-in for the Windows Search COM servers (QueryParserManager, ConditionFactory,
// SearchFolderItemFactory) and the shell items they hand out: these machines have none.
// The parser types each term of the text and prefixes it with the default property set for
// that type; the factory names a search-ms: results folder from its condition and scope.
using DevExpress.Dialogs.Core.Base.Constants;
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Structures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace DevExpress.Dialogs.Core.Base.ComInterfaces {
    internal static class HResults {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
    }

    internal class ShellItem : IShellItem {
        public ShellItem(string parsingName) {
            ParsingName = parsingName;
        }
        public string ParsingName { get; private set; }
    }

    internal class ShellItemArray : IShellItemArray {
        public ShellItemArray(string parsingName) {
            ParsingName = parsingName;
        }
        public string ParsingName { get; private set; }
    }

    internal class QueryParserManager : IQueryParserManager {
        /// <summary>
        /// catalog and langId are ignored here, while Windows loads the parser for that catalog and
        /// language.
        /// </summary>
        public int CreateLoadedParser(string catalog, ushort langId, ref Guid riid, out IntPtr queryParser) {
            queryParser = riid == Interfaces.IQueryParserGuid ? Marshal.GetIUnknownForObject(new QueryParser()) : IntPtr.Zero;
            return queryParser == IntPtr.Zero ? HResults.E_NOINTERFACE : HResults.S_OK;
        }
        /// <summary>
        /// Ignores every option and does nothing, unlike Windows, which sets the parser's default
        /// options.
        /// </summary>
        public int InitializeOptions(bool underDefaultProperty, bool withNaturalQuerySyntax, IQueryParser queryParser) {
            return HResults.S_OK;
        }
    }

    class QueryParser : IQueryParser {
        readonly Dictionary<string, string> defaultProperties = new Dictionary<string, string>();

        public int SetMultiOption(STRUCTURED_QUERY_MULTIOPTION option, string key, ref PROPVARIANT value) {
            if(option == STRUCTURED_QUERY_MULTIOPTION.SQMO_DEFAULT_PROPERTY)
                defaultProperties[key.TrimEnd('\0')] = Marshal.PtrToStringUni(value.pwszVal).TrimEnd('\0');
            return HResults.S_OK;
        }
        public int Parse(string input, object customProperties, out IQuerySolution solution) {
            var terms = input.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(term => {
                string property;
                return defaultProperties.TryGetValue("System.StructuredQueryType." + TypeOf(term), out property) ? property + ":" + term : term;
            });
            solution = new QuerySolution(new Condition(string.Join(" ", terms)));
            return HResults.S_OK;
        }
        static string TypeOf(string term) {
            bool boolean;
            long integer;
            double floatingPoint;
            if(bool.TryParse(term, out boolean)) return "Boolean";
            if(long.TryParse(term, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)) return "Integer";
            if(double.TryParse(term, NumberStyles.Float, CultureInfo.InvariantCulture, out floatingPoint)) return "FloatingPoint";
            return "String";
        }
    }

    class Condition : ICondition {
        public Condition(string text) {
            Text = text;
        }
        public string Text { get; private set; }
    }

    class QuerySolution : IQuerySolution {
        readonly Condition query;

        public QuerySolution(Condition query) {
            this.query = query;
        }
        public int GetQuery(out ICondition query, ref IEntity mainType) {
            query = this.query;
            return HResults.S_OK;
        }
        /// <summary>
        /// options and referenceTime are ignored and the text is copied unchanged, while Windows
        /// resolves relative terms such as dates against referenceTime.
        /// </summary>
        public int Resolve(ICondition condition, STRUCTURED_QUERY_RESOLVE_OPTION options, ref SYSTEMTIME referenceTime, out ICondition resolved) {
            resolved = new Condition(((Condition)condition).Text);
            return HResults.S_OK;
        }
    }

    internal class ConditionFactory : IConditionFactory {
    }

    internal class SearchFolderItemFactory : ISearchFolderItemFactory {
        string scope;
        Condition condition;

        public int SetScope(IShellItemArray scope) {
            this.scope = ((ShellItemArray)scope).ParsingName;
            return HResults.S_OK;
        }
        public int SetCondition(ICondition condition) {
            this.condition = (Condition)condition;
            return HResults.S_OK;
        }
        public int GetShellItem(ref Guid riid, out IShellItem shellItem) {
            shellItem = null;
            if(riid != Interfaces.IShellItemGuid) return HResults.E_NOINTERFACE;
            if(scope == null || condition == null) return HResults.E_FAIL;
            shellItem = new ShellItem("search-ms:query=" + condition.Text + "&crumb=location:" + scope);
            return HResults.S_OK;
        }
    }
}
