using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.AssetAuditor;
using Eldavel.Mobile.Models.Report;
using Eldavel.Mobile.Shared;
using static Eldavel.Mobile.Shared.TaskTrace;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Every read and write here goes through DataService, which opens a fresh connection per call.
    /// Most lookups take the entity id, and a building with no matching task is skipped without
    /// error.
    /// </summary>
    public static class BuildingData
    {
        /// <summary>
        /// Retrieves building by unique Building ID.
        /// </summary>
        /// <returns>Building that was requested by building id.</returns>
        /// <param name="id">Building id.</param>
        public static Building GetBuilding(int id)
        {
            // A missing row yields null; a failed read reaches the caller.
            try
            {
                return DataService.ReadByPrimaryId<Building>(id);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets all schematics.
        /// </summary>
        /// <value>All schematic.</value>
        public static List<EntitySchematic> GetAllSchematics
        {
            get
            {
                // ExecuteQuery returns null rather than an empty list when the table has no rows,
                // so this property can be null.
                return DataService.ExecuteQuery<EntitySchematic>("SELECT * FROM Entity_Schematic");
            }
        }

        /// <summary>
        /// Updates the building.
        /// </summary>
        /// <param name="building">Building.</param>
        public static void UpdateBuilding(Building building)
        {
            DataService.ExecuteUpdate(building);
        }

        /// <summary>
        /// Updates the task comments.
        /// </summary>
        /// <param name="entityId">Entity identifier.</param>
        /// <param name="comments">Comments.</param>
        public static void UpdateTaskComments(string entityId, string comments)
        {
            // Null when entityId is not a whole number or has no task. More than one task for the
            // entity makes SingleOrDefault throw.
            var task = GetTaskByEntityId(entityId);

            if (task == null)
            {
                return;
            }

            task.CompletionComment = comments;

            DataService.ExecuteUpdate(task);
        }

        /// <summary>
        /// Update the task signature.
        /// </summary>
        /// <param name="entityId">Entity identifier.</param>
        /// <param name="signedPerson">Signed person.</param>
        /// <param name="signatureBase64">Signature as base64.</param>
        public static void UpdateTaskSignature(string entityId, string signedPerson, string signatureBase64)
        {
            var task = GetTaskByEntityId(entityId);

            if (task == null)
            {
                return;
            }

            task.SignedPerson = signedPerson;
            task.SignatureBase64 = signatureBase64;

            DataService.ExecuteUpdate(task);
        }

        /// <summary>
        /// Updates the start audit.
        /// </summary>
        /// <param name="startAudit">Start audit.</param>
        /// <param name="taskStatusID">Task status identifier.</param>
        /// <param name="entityID">Entity identfier</param>
        public static void UpdateStartAudit(string startAudit, int taskStatusID, int entityID)
        {
            var task = GetTaskByEntityId(entityID.ConvertToString());

            if (task == null)
            {
                return;
            }

            task.Started = startAudit;
            task.TaskStatusID = taskStatusID;

            // The trace is written before the row is saved. ExecuteUpdate reports no failure back
            // to this method.
            TaskTrace.InsertTrace(task.TaskID, EnumDBAction.Update);
            DataService.ExecuteUpdate(task);
        }

        /// <summary>
        /// Updates the end audit.
        /// </summary>
        /// <param name="endAudit">End audit.</param>
        /// <param name="taskStatusID">Task status identifier.</param>
        /// <param name="entityID">Entity identfier</param>
        public static void UpdateEndAudit(string endAudit, int taskStatusID, int entityID)
        {
            var task = GetTaskByEntityId(entityID.ConvertToString());

            if (task == null)
            {
                return;
            }

            task.Completed = endAudit;
            task.TaskStatusID = taskStatusID;

            TaskTrace.InsertTrace(task.TaskID, EnumDBAction.Complete);
            DataService.ExecuteUpdate(task);
        }

        /// <summary>
        /// Updates the task with no access.
        /// </summary>
        /// <param name="endTimeStamp">End time stamp.</param>
        /// <param name="taskStatusID">Task status identifier.</param>
        /// <param name="comments">Comments.</param>
        /// <param name="entityID">Entity identfier</param>
        public static void UpdateTaskWithNoAccess(string endTimeStamp, int taskStatusID, string comments, int entityID)
        {
            var task = GetTaskByEntityId(entityID.ConvertToString());

            if (task == null)
            {
                return;
            }

            // Started and Completed get the same stamp, so a no-access visit has zero duration. A
            // non-null Completed also makes the Buildings list flag it as completed.
            task.Completed = endTimeStamp;
            task.Started = endTimeStamp;
            task.TaskStatusID = taskStatusID;
            task.CompletionComment = comments;

            TaskTrace.InsertTrace(task.TaskID, EnumDBAction.NoAccess);
            DataService.ExecuteUpdate(task);
        }

        /// <summary>
        /// Gets the audit status.
        /// </summary>
        /// <returns>The audit status.</returns>
        /// <param name="entityID">Entity identifier.</param>
        public static int GetAuditStatus(int entityID)
        {
            try
            {
                // Exceptions map to -1, but a missing task yields 0 because ExecuteScalar returns
                // default(int). The Buildings query shows status 0 as 'Yet to Start'.
                return DataService.ExecuteScalar<int>(string.Format("SELECT TaskStatusID FROM Task WHERE EntityID = {0};", entityID));
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gets the task start end.
        /// </summary>
        /// <returns>The start and end of the task</returns>
        /// <param name="entityID">Entity Id</param>
        public static TaskSchedule GetTaskStartEnd(int entityID)
        {
            // Only the first matching row is used. Null when the entity has no task.
            var list = DataService.ExecuteQuery<TaskSchedule>(String.Format("SELECT Started, Completed FROM task WHERE EntityID = {0}", entityID));

            if (list == null)
                return null;

            return list.FirstOrDefault();
        }

        /// <summary>
        /// Building list model for displaying buildings for audit
        /// </summary>
        /// <value>The buildings.</value>
        public static List<BuildingList> Buildings
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append("SELECT B.BuildingID, M.EntityID, AddressLine1, AddressLine2, City, Postcode, DueDate, DueTime, T.TaskID,");
                // Status mapping: 2 or 3 gives 'Completed', 1 gives 'Started', anything else,
                // including null, gives 'Yet to Start'.
                sb.Append("CASE WHEN TaskStatusID == 2 OR TaskStatusId == 3 THEN 'Completed' WHEN TaskStatusID == 1 THEN 'Started' ELSE 'Yet to Start' END [Health],");
                // Reserved is 1 only for Priority 2.
                sb.Append("CASE WHEN Priority == 2 THEN 1 ELSE 0 END Reserved,");
                sb.Append("CASE WHEN Completed IS NULL THEN 0 ELSE 1 END Completed,");
                sb.Append("CASE WHEN N.reasonId IS NOT NULL THEN 1 ELSE 0 END NoAccess ");
                sb.Append("FROM Building B ");
                // The inner joins drop buildings with no Map_Entity row or no task. The left join
                // keeps tasks without a no-access record, but an entity with several no-access
                // rows appears once per row.
                sb.Append("INNER JOIN Map_Entity M ON M.BuildingID = B.BuildingID ");
                sb.Append("INNER JOIN Task T ON T.EntityID = M.EntityID ");
                sb.Append("LEFT JOIN Entity_NoAccess N ON N.EntityID = T.EntityID");

                var results = DataService.ExecuteQuery<BuildingList>(sb.ConvertToString());

                // An empty list replaces the null that ExecuteQuery gives for no rows.
                if (results == null)
                    return new List<BuildingList>();

                // Sorting happens in memory because the query has no ORDER BY.
                return results.OrderBy(s => s.AddressLine1).ToList();
            }
        }

        /// <summary>
        /// The no access reasons.
        /// </summary>
        /// <value>The no access reasons.</value>
        public static List<NoAccessReason> NoAccessReasons
        {
            get
            {
                // Null, not an empty list, when no reasons are stored.
                return DataService.ExecuteQuery<NoAccessReason>("SELECT * FROM sys_NoAccessReasons ORDER BY ReasonDescription");
            }
        }

        /// <summary>
        /// Gets the no access reason by entity identifier.
        /// </summary>
        /// <returns>The no access reason by entity identifier.</returns>
        /// <param name="entityId">Entity identfier.</param>
        public static EntityNoAccess GetNoAccessReasonByEntityId(int entityId)
        {
            // Only the first no-access record for the entity is returned. Null when there is none.
            var result = DataService.ExecuteQuery<EntityNoAccess>(string.Format("SELECT * FROM Entity_NoAccess WHERE EntityID = '{0}'", entityId));

            if (result == null)
                return null;

            return result.FirstOrDefault();
        }

        /// <summary>
        /// Gets the long lat for building.
        /// </summary>
        /// <returns>The long lat for building.</returns>
        /// <param name="buildingId">Building identifier.</param>
        public static string GetLongLatForBuilding(int buildingId)
        {
            // Null when the building is missing, since default(string) is returned.
            return DataService.ExecuteScalar<string>(string.Format("SELECT Longlat FROM Building WHERE BuildingID = '{0}'", buildingId));
        }

        /// <summary>
        /// Gets the task reports for given entityID.
        /// </summary>
        /// <returns>The task reports for given entityID.</returns>
        /// <param name="entityID">EntityId for a building</param>
        public static TaskReport GetTaskReportByEntityID(string entityID)
        {
            long id;
            // Parsing to long first means only a number is placed into the SQL text. Non-numeric
            // input returns null without a query.
            if (!long.TryParse(entityID, out id))
                return null;

            var results = DataService.ExecuteQuery<TaskReport>("SELECT TaskID, EntityID, TaskStatusID, Priority AS Priority, CompletionComment FROM Task WHERE EntityID = " + id);

            if (results == null)
                return null;

            // Throws if the entity has more than one task row.
            return results.SingleOrDefault();
        }

        /// <summary>
        /// Gets the task by entity identifier.
        /// </summary>
        /// <returns>The task by entity identifier.</returns>
        /// <param name="entityID">Entity identifier.</param>
        public static TaskTable GetTaskByEntityId(string entityID)
        {
            long id;
            if (!long.TryParse(entityID, out id))
                return null;

            // SingleOrDefault throws when an entity has more than one task, so the ORDER BY never
            // picks between rows.
            var results = DataService.ExecuteQuery<TaskTable>("SELECT * FROM Task WHERE EntityID = " + id + " ORDER BY DueDate");

            if (results == null)
                return null;

            return results.SingleOrDefault();
        }
    }
}
