using System;
using System.IO;

namespace Eldavel.Mobile.Shared.Logging
{
    /// <summary>
    /// Appends one line per logged error to the day's log file (AppSettings.LogFilePath).
    /// </summary>
    public static class Logger
    {
        static readonly object _lock = new object();

        /// <summary>
        /// Never throws; before the log path is set nothing is written. A soft exception (one the
        /// caller has handled) is logged as a warning. restScore is taken for the callers' sake.
        /// </summary>
        public static void LogException(string className, string methodName, string message = "", Exception exception = null, string StackTrace = null, bool restScore = false, bool isSoftException = false)
        {
            try
            {
                var path = AppSettings.LogFilePath;
                if (string.IsNullOrEmpty(path))
                    return;

                var line = string.Format("{0} {1} {2}.{3}: {4} {5} {6}",
                    DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC),
                    isSoftException ? LogLevel.Warn : LogLevel.Error,
                    className, methodName,
                    string.IsNullOrEmpty(message) ? exception?.Message : message,
                    exception?.GetType().Name,
                    (StackTrace ?? string.Empty).Replace(System.Environment.NewLine, " | "));

                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, line.TrimEnd() + System.Environment.NewLine);
                }
            }
            catch
            {
                // Logging must never break the caller.
            }
        }
    }
}
