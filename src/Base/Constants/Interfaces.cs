/*
 * Interface IDs passed by reference as riid: IQueryParserGuid to CreateLoadedParser and
 * IShellItemGuid to GetShellItem.
 */
using System;

namespace DevExpress.Dialogs.Core.Base.Constants {
    internal static class Interfaces {
        public static Guid IQueryParserGuid = new Guid("2EBDEE67-3505-43f8-9946-EA44ABC8E5B0");
        public static Guid IShellItemGuid = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");
    }
}
