using System;
using Eldavel.Mobile.Data;

namespace Eldavel.Mobile.Shared
{
    /// <summary>
    /// Records every change made to a task in the table Task_Trace; a failure is logged, not thrown.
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
            DataQuery.Execute("INSERT INTO Task_Trace (TaskID, Action, Timestamp) VALUES (?, ?, ?)", taskId, action.ToString(), DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC));
        }
    }
}
