using System;
using Eldavel.Mobile.Shared.Logging;

namespace Eldavel.Mobile.Shared
{
    /// <summary>
    /// Records every change made to a task in the table Task_Trace.
    /// </summary>
    public class TaskTrace
    {
        public enum EnumDBAction
        {
            Create,
            Update,
            Complete,
            NoAccess
        }

        public static void InsertTrace(int taskId, EnumDBAction action)
        {
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    db.Execute("INSERT INTO Task_Trace (TaskID, Action, Timestamp) VALUES (?, ?, ?)", taskId, action.ToString(), DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(TaskTrace), nameof(InsertTrace), ex.Message, ex, ex.StackTrace);
            }
        }
    }
}
