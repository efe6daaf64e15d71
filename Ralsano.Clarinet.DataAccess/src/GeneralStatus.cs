/*
 * Bit flags that can be combined into one status. Unknown uses only the sign bit, so it overlaps
 * no other flag.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    [Flags]
    public enum GeneralStatus
    {
        Online = 1,
        Warning = 2,
        Fault = 4,
        Offline = 8,
        Absent = 16,
        Initializing = 32,
        Shutdown = 64,

        CommandError = 128,
        Unknown = Int32.MinValue
    }
}
