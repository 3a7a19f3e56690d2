/*
 * Severity levels numbered from Trace (0) to Fatal (5), with None highest at 6, so numeric
 * comparison ranks them.
 */
namespace Eldavel.Mobile.Shared.Logging
{
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warn = 3,
        Error = 4,
        Fatal = 5,
        None = 6
    }
}
