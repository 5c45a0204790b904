/*
 * COM-shaped contracts for turning search text into a results folder: the manager creates a
 * parser, Parse yields a solution, the solution gives and resolves a condition, and the folder
 * factory combines a scope with that condition into a shell item. Every method returns an HRESULT
 * and passes results through out parameters; the empty interfaces are opaque handles passed
 * between these calls.
 */
using DevExpress.Dialogs.Core.Base.Enums;
using DevExpress.Dialogs.Core.Base.Structures;
using System;

namespace DevExpress.Dialogs.Core.Base.ComInterfaces {
    internal interface IQueryParserManager {
        /// <summary>
        /// The parser comes back as a raw IUnknown pointer for the interface named by riid, so the
        /// caller converts it and releases it.
        /// </summary>
        int CreateLoadedParser(string catalog, ushort langId, ref Guid riid, out IntPtr queryParser);
        int InitializeOptions(bool underDefaultProperty, bool withNaturalQuerySyntax, IQueryParser queryParser);
    }

    internal interface IQueryParser {
        int SetMultiOption(STRUCTURED_QUERY_MULTIOPTION option, string key, ref PROPVARIANT value);
        int Parse(string input, object customProperties, out IQuerySolution solution);
    }

    internal interface IQuerySolution {
        int GetQuery(out ICondition query, ref IEntity mainType);
        /// <summary>
        /// referenceTime anchors relative terms when the condition is resolved.
        /// </summary>
        int Resolve(ICondition condition, STRUCTURED_QUERY_RESOLVE_OPTION options, ref SYSTEMTIME referenceTime, out ICondition resolved);
    }

    internal interface ICondition {
    }

    internal interface IEntity {
    }

    internal interface IConditionFactory {
    }

    internal interface ISearchFolderItemFactory {
        int SetScope(IShellItemArray scope);
        int SetCondition(ICondition condition);
        int GetShellItem(ref Guid riid, out IShellItem shellItem);
    }

    internal interface IShellItem {
    }

    internal interface IShellItemArray {
    }
}
