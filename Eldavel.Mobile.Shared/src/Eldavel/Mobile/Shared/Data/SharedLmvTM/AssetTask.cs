using System;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.Common;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Shared.Data.SharedLmvTM
{
    /// <summary>
    /// An asset's tasks (through the asset's Map_Entity row), their answers and signatures.
    /// </summary>
    public static class AssetTask
    {
        public static List<TaskView> GetTasks(int assetId)
        {
            return DataQuery.Query<TaskView>("SELECT t.TaskID, t.TaskStatusID, t.TaskPlanTitle, t.TaskDescription, t.DueDate, t.Priority " +
                                             "FROM Task t JOIN Map_Entity me ON me.EntityID = t.EntityID WHERE me.AssetID = ? ORDER BY t.DueDate, t.TaskID", assetId);
        }

        /// <summary>
        /// The asset's barcode is confirmed: its tasks not started yet are now in progress.
        /// </summary>
        public static void UpdateTaskSignOff(int assetId)
        {
            foreach (int taskId in OpenTaskIds(assetId).Where(x => GetTasksStatus(x) == TaskStatus.NotStarted))
            {
                TaskTrace.InsertTrace(taskId, TaskTrace.EnumDBAction.Update);
                DataQuery.Execute("UPDATE Task SET TaskStatusID = ? WHERE TaskID = ?", (int)TaskStatus.Process, taskId);
            }
        }

        /// <summary>
        /// False when the task is no longer on the device (sent and removed by a sync).
        /// </summary>
        public static bool CheckTaskAvailability(int taskId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Task WHERE TaskID = ?", taskId) > 0;
        }

        public static TaskStatus GetTasksStatus(int taskId)
        {
            return (TaskStatus)DataQuery.Scalar<int>("SELECT IFNULL(TaskStatusID, 0) FROM Task WHERE TaskID = ?", taskId);
        }

        public static List<Asset_Response> GetResponseByAssetId(int assetId)
        {
            return DataQuery.Query<Asset_Response>("SELECT * FROM Asset_Response WHERE AssetID = ?", assetId);
        }

        public static List<AssetTaskObservation> GetTaskObservationData(int taskId)
        {
            return DataQuery.Query<AssetTaskObservation>("SELECT m.TaskObsID, m.ObservationID, o.Observation, o.ResponseList " +
                                                         "FROM Map_TaskObservation m JOIN Asset_Observation o ON o.ObservationID = m.ObservationID WHERE m.TaskID = ?", taskId);
        }

        public static string GetTaskComment(int taskId)
        {
            return DataQuery.Scalar<string>("SELECT CompletionComment FROM Task WHERE TaskID = ?", taskId);
        }

        public static void DeleteTaskResponseData(Asset_Response response)
        {
            DataQuery.Execute("DELETE FROM Asset_Response WHERE AssetID = ? AND TaskObsID = ?", response.AssetID, response.TaskObsID);
        }

        /// <summary>
        /// One answer per asset and TaskObsID: an existing one is overwritten.
        /// </summary>
        public static void SaveAssetResponseData(Asset_Response response)
        {
            response.ResponseID = DataQuery.Scalar<int>("SELECT ResponseID FROM Asset_Response WHERE AssetID = ? AND TaskObsID = ?", response.AssetID, response.TaskObsID);

            if (response.ResponseID == 0)
                DataService.ExecuteInsert(response);
            else
                DataService.ExecuteUpdate(response);
        }

        /// <summary>
        /// The caller doubles single quotes in the comment for SQL text; here it is a parameter, so
        /// they are undone.
        /// </summary>
        public static void UpdateTask(int taskId, int taskStatusId, string comment, string started, string completed)
        {
            TaskTrace.InsertTrace(taskId, TaskTrace.EnumDBAction.Complete);
            DataQuery.Execute("UPDATE Task SET TaskStatusID = ?, CompletionComment = ?, Started = ?, Completed = ? WHERE TaskID = ?",
                taskStatusId, comment?.Replace("''", "'"), started, completed, taskId);
        }

        /// <summary>
        /// The asset's tasks not completed yet.
        /// </summary>
        public static int GetTaskRemainCount(int assetId)
        {
            return OpenTaskIds(assetId).Count;
        }

        /// <summary>
        /// The id of the task's signature, 0 when it has none.
        /// </summary>
        public static int GetSignature(int taskId)
        {
            return DataQuery.Scalar<int>("SELECT SignatureID FROM Map_Signature_Task WHERE TaskID = ?", taskId);
        }

        public static void SaveSignature(Signature signature)
        {
            signature.SignedDatetime = DateTime.Now;

            if (DataService.ExecuteInsert(signature) > 0)
                DataQuery.Execute("INSERT INTO Map_Signature_Task (SignatureID, TaskID) VALUES (?, ?)", signature.SignatureID, signature.TaskID);
        }

        /// <summary>
        /// Replaces the task's stored signature with this one.
        /// </summary>
        public static void UpdateSignature(Signature signature)
        {
            signature.SignatureID = GetSignature(signature.TaskID);
            signature.SignedDatetime = DateTime.Now;
            DataService.ExecuteUpdate(signature);
        }

        /// <summary>
        /// Closes the asset's open tasks as no access at the given time, with the entity's
        /// no-access comment as their completion comment.
        /// </summary>
        public static void UpdateAssetTaskNoAccess(int assetId, string timestamp)
        {
            foreach (int taskId in OpenTaskIds(assetId))
            {
                TaskTrace.InsertTrace(taskId, TaskTrace.EnumDBAction.NoAccess);
                DataQuery.Execute("UPDATE Task SET TaskStatusID = ?, Started = ?, Completed = ?, " +
                                  "CompletionComment = (SELECT n.Comment FROM Entity_NoAccess n WHERE n.EntityID = Task.EntityID ORDER BY n.NoAccessID DESC LIMIT 1) WHERE TaskID = ?",
                    (int)TaskStatus.CompletedWithNoAccess, timestamp, timestamp, taskId);
            }
        }

        static List<int> OpenTaskIds(int assetId)
        {
            return DataQuery.Query<IntCast>("SELECT t.TaskID AS PropInt FROM Task t JOIN Map_Entity me ON me.EntityID = t.EntityID WHERE me.AssetID = ? AND t.Completed IS NULL", assetId)
                .Select(x => x.PropInt).ToList();
        }
    }
}
