/*
 * Two plain shapes for a task's report: its status, priority and completion comment, and its start
 * and completion times held as strings.
 */
namespace Eldavel.Mobile.Models.Report
{
    public class TaskReport
    {
        public int TaskID { get; set; }
        public int EntityID { get; set; }
        public int TaskStatusID { get; set; }
        public int Priority { get; set; }
        public string CompletionComment { get; set; }
    }

    public class TaskSchedule
    {
        public string Started { get; set; }
        public string Completed { get; set; }
    }
}
