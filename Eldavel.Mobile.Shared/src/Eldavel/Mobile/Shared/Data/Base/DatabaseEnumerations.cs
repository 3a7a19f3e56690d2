/*
 * Bit-flag enumerations for table creation and connection opening, with a plain enumeration of
 * table change actions; flag members are meant to be combined with bitwise OR.
 */
using System;

namespace Eldavel.Mobile.Shared.Data.Base
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        /// <summary>
        /// This equals ImplicitPK | ImplicitIndex (1 + 2).
        /// </summary>
        AllImplicit = 3,
        AutoIncPK = 4,
        FullTextSearch3 = 256,
        FullTextSearch4 = 512
    }

    public enum NotifyTableChangedAction
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 32768,
        FullMutex = 65536,
        SharedCache = 131072,
        PrivateCache = 262144,
        ProtectionComplete = 1048576,
        ProtectionCompleteUnlessOpen = 2097152,
        /// <summary>
        /// This is ProtectionComplete | ProtectionCompleteUnlessOpen (1048576 + 2097152), so a
        /// value holding it also tests as having each of those two flags.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 3145728,
        ProtectionNone = 4194304
    }
}
