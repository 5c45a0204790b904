/*
 * Shell, variant and structured-query constants with their Windows values, so they cast directly
 * to and from the integers native calls and notification handlers use.
 */
using System;

namespace DevExpress.Dialogs.Core.Base.Enums {
    [Flags]
    internal enum SHCNEF {
        InterruptLevel = 0x1,
        ShellLevel = 0x2,
        RecursiveInterrupt = 0x1000,
        NewDelivery = 0x8000
    }

    [Flags]
    internal enum SHCNE {
        CREATE = 0x2,
        UPDATEIMAGE = 0x8000,
        ASSOCCHANGED = 0x08000000,
        /// <summary>
        /// Holds every other SHCNE bit, so a registration for it matches any event: for CREATE,
        /// 0x7FFFFFFF &amp; 0x2 = 0x2, nonzero.
        /// </summary>
        ALLEVENTS = 0x7FFFFFFF
    }

    internal enum VARENUM : ushort {
        VT_LPWSTR = 31
    }

    internal enum SIGDN : uint {
        /// <summary>
        /// Backed by uint because the value is above int.MaxValue.
        /// </summary>
        DESKTOPABSOLUTEPARSING = 0x80028000
    }

    internal enum STRUCTURED_QUERY_MULTIOPTION {
        SQMO_DEFAULT_PROPERTY = 1
    }

    [Flags]
    internal enum STRUCTURED_QUERY_RESOLVE_OPTION {
        SQRO_DONT_SPLIT_WORDS = 0x40
    }
}
