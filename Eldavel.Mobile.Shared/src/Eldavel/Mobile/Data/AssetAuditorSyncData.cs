/*
 * Moves asset-audit data between the local database and the sync layer. InsertDownloadedData
 * writes a downloaded package into the lookup tables: schematics, no-access reasons, spaces, and
 * asset types with their observations. It then writes each task together with its building mapping
 * and building row. GetUploadData turns tasks into upload items by joining Task, Map_Entity and
 * Building, then attaching building-level and per-asset no-access, photos, notes, attachments and
 * observation responses, with photo files read in as Base64. Once an item is uploaded,
 * DeleteUploadItemData and DeleteAssociatedFiles remove its rows and picture files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.Sync;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Upload items are exposed as object to fit ISyncData&lt;object&gt;, but each one
    /// GetUploadData produces is an UploadAssetAuditorItem with its Building and Assets filled in.
    /// </summary>
    public class AssetAuditorSyncData : ISyncData<object>
    {
        /// <summary>
        /// Lookup rows use INSERT OR REPLACE, so a repeat download overwrites names by ID. Task,
        /// Map_Entity and Building rows use INSERT OR IGNORE, so an existing row with the same key
        /// is left unchanged, including local columns such as Started and Completed.
        /// </summary>
        public static void InsertDownloadedData(DownloadAssetAuditorItems download)
        {
            // Insert Schematic data
            foreach (EntitySchematic schematic in download.EntitySchematic)
            {
                // Text values sit inside single quotes in the SQL, so each is passed through
                // OverrideSingleQuote first. IDs are written as bare numbers.
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR REPLACE INTO Entity_Schematic (EntitySchematicID, EntitySchematicName) VALUES ({0}, '{1}');",
                    schematic.EntitySchematicID,
                    schematic.EntitySchematicName.OverrideSingleQuote()));
            }
            // Insert NoAccessReasons
            foreach (NoAccessReason accessReason in download.NoAccessReason)
            {
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR REPLACE INTO Sys_NoAccessReasons (ReasonID, ReasonDescription) VALUES ({0}, '{1}');",
                    accessReason.ReasonID,
                    accessReason.ReasonDescription.OverrideSingleQuote()));
            }

            // Insert AssetSpaces
            foreach (AssetSpace space in download.AssetSpace)
            {
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR REPLACE INTO Asset_Space (AssetSpaceID, AssetSpaceName) VALUES ({0}, '{1}');",
                    space.AssetSpaceID,
                    space.AssetSpaceName.OverrideSingleQuote()));
            }

            // Insert AssetType & AssetTypeObservations
            foreach (DownloadAssetType type in download.AssetType)
            {
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR REPLACE INTO Asset_Type (AssetTypeID, AssetTypeName) VALUES ({0}, '{1}');",
                    type.AssetTypeID,
                    type.AssetTypeName.OverrideSingleQuote()));

                // Each observation row stores its own AssetTypeID rather than the enclosing type's
                // ID. ResponseList is stored as quoted text.
                foreach (AssetObservation observation in type.Observations)
                {
                    DataService.ExecuteNonQuery(string.Format(
                        "INSERT OR REPLACE INTO Asset_Observation (ObservationID, Observation, ResponseList, AssetTypeID) VALUES ({0}, '{1}', '{2}', {3});",
                        observation.ObservationID,
                        observation.Observation.OverrideSingleQuote(),
                        observation.ResponseList.OverrideSingleQuote(),
                        observation.AssetTypeID)
                    );
                }
            }

            //Insert Task & Building
            foreach (DownloadTask task in download.Tasks)
            {
                // The trace is recorded for every downloaded task, before the insert, even when
                // INSERT OR IGNORE keeps an existing row.
                TaskTrace.InsertTrace(task.TaskID, TaskTrace.EnumDBAction.Create);
                // TaskStatusID and Priority pass through DefaultSql and are written unquoted,
                // while DueDate and DueTime are written as quoted strings.
                DataService.ExecuteNonQuery(string.Format(
                   "INSERT OR IGNORE INTO Task (TaskID, EntityID, TaskStatusID, Priority, DueDate, DueTime) VALUES ({0}, {1}, {2}, {3}, '{4}', '{5}');",
                   task.TaskID,
                   task.EntityID,
                   task.TaskStatusID.DefaultSql(),
                   task.Priority.DefaultSql(),
                   task.DueDate.OverrideSingleQuote(),
                   task.DueTime.OverrideSingleQuote()
               ));

                // This mapping links Task.EntityID to the building. The pending, incomplete and
                // upload queries all reach the building through this join, so a task without it is
                // invisible to them.
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR IGNORE INTO Map_Entity (EntityID, BuildingID, EntityType) VALUES ({0}, {1}, 'B');",
                    task.MappedEntityBuilding.EntityID,
                    task.MappedEntityBuilding.BuildingID));

                // LongLat is written unquoted, unlike the address fields, which are escaped,
                // passed through DefaultSql and quoted.
                DataService.ExecuteNonQuery(string.Format(
                    "INSERT OR IGNORE INTO Building (BuildingID, AddressLine1, AddressLine2, City, Postcode, LongLat) VALUES ({0}, '{1}', '{2}', '{3}', '{4}', {5});",
                    task.MappedEntityBuilding.BuildingID,
                    task.MappedEntityBuilding.Building.AddressLine1.OverrideSingleQuote().DefaultSql(),
                    task.MappedEntityBuilding.Building.AddressLine2.OverrideSingleQuote().DefaultSql(),
                    task.MappedEntityBuilding.Building.City.OverrideSingleQuote().DefaultSql(),
                    task.MappedEntityBuilding.Building.PostCode.OverrideSingleQuote().DefaultSql(),
                    task.MappedEntityBuilding.Building.LongLat.DefaultSql()));
            }
        }

        /// <summary>
        /// The inner joins mean that only completed tasks which still have both a Map_Entity row
        /// and a Building row are counted. The method returns true for a count of one or more.
        /// </summary>
        public bool HasPendingUploads()
        {
            var res = DataService.ExecuteScalar<int>("SELECT COUNT(TaskID) " +
                                                     "FROM Task t " +
                                                     "INNER JOIN Map_Entity mp ON t.EntityID = mp.EntityID " +
                                                     "INNER JOIN Building b ON b.BuildingID = mp.BuildingID " +
                                                     "WHERE Completed IS NOT NULL;");
            return res > 0;
        }

        /// <summary>
        /// Uses the same joins as HasPendingUploads but counts tasks that are started and not yet
        /// completed.
        /// </summary>
        public bool HasIncompleteAudit()
        {
            var res = DataService.ExecuteScalar<int>("SELECT COUNT(TaskID) " +
                                                     "FROM Task t " +
                                                     "INNER JOIN Map_Entity mp ON t.EntityID = mp.EntityID " +
                                                     "INNER JOIN Building b ON b.BuildingID = mp.BuildingID " +
                                                     "WHERE Started IS NOT NULL AND Completed IS NULL;");
            return res > 0;
        }

        /// <summary>
        /// A null query result yields an empty array rather than null.
        /// </summary>
        public static int[] GetTaskIds()
        {
            var tasks = DataService.ExecuteQuery<TaskTable>("SELECT * FROM Task");
            return tasks?.Select(t => t.TaskID).ToArray() ?? new int[] { };
        }

        /// <summary>
        /// Returns null when no task matches. An id of 0 does not look up task 0: GetUploadData
        /// treats 0 as "all completed tasks", so the first completed task is returned instead.
        /// </summary>
        public object GetUploadItem(int id)
        {
            var res = GetUploadData(id);
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Runs the full query and file reads again on every access, returning all completed tasks.
        /// </summary>
        public List<object> UploadItems => GetUploadData();

        /// <summary>
        /// Relies on item.Building.Assets being populated, as GetUploadData does. Child rows are
        /// removed before their parents: building entity rows first, then each asset's rows,
        /// responses, asset and mapping, then the building, the building mapping and finally the
        /// task. Picture files on disk are removed separately by DeleteAssociatedFiles.
        /// </summary>
        public static void DeleteUploadItemData(UploadAssetAuditorItem item)
        {
            DataService.ExecuteNonQuery($"DELETE FROM Entity_Photo WHERE EntityID = {item.EntityID};");
            DataService.ExecuteNonQuery($"DELETE FROM Entity_Attachment WHERE EntityID = {item.EntityID};");
            DataService.ExecuteNonQuery($"DELETE FROM Entity_NoAccess WHERE EntityID = {item.EntityID};");
            DataService.ExecuteNonQuery($"DELETE FROM Entity_Note WHERE EntityID = {item.EntityID};");

            // An asset's photos, attachments, no-access and notes are keyed by its own Map_Entity
            // EntityID (MapEntityID). Responses and the Asset row are keyed by AssetID.
            foreach (UploadAsset asset in item.Building.Assets)
            {
                DataService.ExecuteNonQuery($"DELETE FROM Entity_Photo WHERE EntityID = {asset.MapEntityID};");
                DataService.ExecuteNonQuery($"DELETE FROM Entity_Attachment WHERE EntityID = {asset.MapEntityID};");
                DataService.ExecuteNonQuery($"DELETE FROM Entity_NoAccess WHERE EntityID = {asset.MapEntityID};");
                DataService.ExecuteNonQuery($"DELETE FROM Entity_Note WHERE EntityID = {asset.MapEntityID};");
                DataService.ExecuteNonQuery($"DELETE FROM Asset_Response WHERE AssetID = {asset.AssetID};");
                DataService.ExecuteNonQuery($"DELETE FROM Asset WHERE AssetID = {asset.AssetID};");
                DataService.ExecuteNonQuery($"DELETE FROM Map_Entity WHERE EntityID = {asset.MapEntityID};");
            }

            DataService.ExecuteNonQuery($"DELETE FROM Building WHERE BuildingID = {item.BuildingID};");
            DataService.ExecuteNonQuery($"DELETE FROM Map_Entity WHERE EntityID = {item.EntityID};");
            DataService.ExecuteNonQuery($"DELETE FROM Task WHERE TaskID = {item.TaskID};");
        }

        /// <summary>
        /// Deletes picture files named in the item's building and asset photo lists under
        /// AppSettings.PicturesPath. Each delete has its own try so a failure on one file does not
        /// stop the rest. Photos that CleanPhotos removed are no longer in these lists, so their
        /// files are not deleted here.
        /// </summary>
        public static void DeleteAssociatedFiles(UploadAssetAuditorItem item)
        {
            // Delete associated pictures
            foreach (var photo in item.Building.Photos)
            {
                try
                {
                    System.IO.File.Delete(System.IO.Path.Combine(AppSettings.PicturesPath, photo.ImageName));
                }
                catch (Exception) { }
            }

            foreach (UploadAsset asset in item.Building.Assets)
            {
                foreach (var photo in asset.Photos)
                {
                    try
                    {
                        System.IO.File.Delete(System.IO.Path.Combine(AppSettings.PicturesPath, photo.ImageName));
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Removes only the Task row; its Map_Entity, Building and child rows stay in place.
        /// </summary>
        public static void DeleteTask(int taskID)
        {
            DataService.ExecuteNonQuery($"DELETE FROM Task WHERE TaskID = {taskID}");
        }

        #region Utilities

        /// <summary>
        /// Drops photos whose ImageContent is null or empty. Indexes are collected first, then
        /// removed from highest to lowest so earlier indexes stay valid. Example: [a, empty, c,
        /// empty] collects [1, 3], which is reversed to [3, 1]; removing 3 and then 1 leaves [a,
        /// c].
        /// </summary>
        private static UploadEntityPhoto[] CleanPhotos(UploadEntityPhoto[] photos)
        {
            var removeList = new List<int>();

            for (int i = 0; i < photos.Length; i++)
            {
                if (photos[i].ImageContent == null || photos[i].ImageContent.Length == 0)
                    removeList.Add(i);
            }

            removeList.Reverse();

            foreach (var index in removeList)
            {
                // RemoveAt's result is assigned back, and the array finally returned is what
                // callers compare with the input to count missed photos.
                photos = photos.RemoveAt(index);
            }

            return photos;
        }

        /// <summary>
        /// With taskID 0 this selects every task with Completed set; any other value selects that
        /// task whatever its completion state. Each task row then gets a building built from the
        /// joined columns plus per-entity lookups.
        /// </summary>
        private static List<object> GetUploadData(int taskID = 0)
        {
            var objToSend = new List<object>();
            var tasks = DataService.ExecuteQuery<UploadAssetAuditorItem>(
                "SELECT t.TaskID, t.TaskStatusID, t.EntityID, t.Started, t.Completed, t.CompletionComment, me.BuildingID, me.EntityType, b.LongLat, b.EntitySchematicID, SignatureBase64, SignedPerson " +
                "FROM Task t " +
                "JOIN Map_Entity me ON me.EntityID = t.EntityID " +
                "JOIN Building b ON b.BuildingID = me.BuildingID " +
                $"WHERE {((taskID != 0) ? "TaskID=" + taskID : "t.Completed IS NOT NULL")};");

            // An empty list, never null, is returned when no task matches.
            if (tasks == null || tasks.Count == 0) return objToSend; // No tasks to send.

            foreach (UploadAssetAuditorItem task in tasks)
            {
                var building = new UploadBuilding()
                {
                    LongLat = task.LongLat,
                    BuildingID = task.BuildingID,
                    EntityID = task.EntityID,
                    EntitySchematicID = task.EntitySchematicID,
                };

                // The building's child rows are looked up by the task's EntityID, which is the
                // building's entity in Map_Entity.
                var noAccessRows = DataService.ExecuteQuery<UploadEntityNoAccess>(
                    $"SELECT NoAccessID, EntityID, ReasonID, Timestamp, Comment FROM Entity_NoAccess WHERE EntityID = {task.EntityID}");

                // ImageContent is selected as NULL and filled from the image file further down.
                var photoRows = DataService.ExecuteQuery<UploadEntityPhoto>(
                    $"SELECT ImageFileName AS ImageName, ImageExtension AS ImageType , Timestamp AS TimeStamp ,Null  AS ImageContent FROM Entity_Photo WHERE EntityID  = {task.EntityID}");

                var noteRows = DataService.ExecuteQuery<UploadEntityNote>(
                    $"SELECT NoteID, EntityID, Note, Timestamp FROM Entity_Note WHERE EntityID = {task.EntityID}");

                var attachmentRows = DataService.ExecuteQuery<UploadEntityAttachement>(
                    $"SELECT AttachmentID, EntityID, AttachmentFileName, AttachmentFileType, Timestamp FROM Entity_Attachment WHERE EntityID = {task.EntityID}");

                // Only the first no-access row is used, and only when IsSet reports it as filled
                // in; otherwise NoAccess stays null.
                building.NoAccess = noAccessRows != null && noAccessRows[0].IsSet() ? noAccessRows[0] : null;
                building.Photos = photoRows?.ToArray() ?? new UploadEntityPhoto[] { };
                building.Notes = noteRows?.ToArray() ?? new UploadEntityNote[] { };
                building.Attachments = attachmentRows?.ToArray() ?? new UploadEntityAttachement[] { };

                // Each photo's content is read from its image path as Base64, then photos with
                // null or empty content are dropped and counted. Example: 3 photos where one
                // yields no content gives 2 kept and MissedPhotoCount 1.
                if (building.Photos != null && building.Photos.Any())
                {
                    for (int i = 0; i < building.Photos.Length; i++)
                    {
                        building.Photos[i].ImageContent = building.Photos[i].ImageName.GetImagePath().ConvertPictureToBase64();
                    }

                    var keptPhotos = CleanPhotos(building.Photos);
                    // The count must be taken before Photos is replaced, because it subtracts the
                    // kept length from the original length.
                    building.MissedPhotoCount = building.Photos.Length - keptPhotos.Length;
                    building.Photos = keptPhotos;
                }

                task.Building = building;

                // The join on AssetID supplies MapEntityID, the asset's own entity ID, which keys
                // its photos, notes, attachments and no-access below.
                var assets = DataService.ExecuteQuery<UploadAsset>(
                    $"SELECT a.AssetID, a.BuildingID, a.AssetSpaceID, a.AssetTypeID, a.Barcode, a.Description, a.Name, me.EntityID AS MapEntityID, a.FurtherComments FROM Asset a JOIN Map_Entity me ON a.AssetID = me.AssetID WHERE a.BuildingID = {task.BuildingID};");

                if (assets != null && assets.Any())
                {
                    foreach (UploadAsset asset in assets)
                    {
                        // Observation responses are keyed by AssetID, not by entity.
                        var responseRows =
                            DataService.ExecuteQuery<UploadAssetResponseAA>(
                                $"SELECT ObservationID, Response, RagResult FROM Asset_Response WHERE AssetID = {asset.AssetID};");

                        var assetNoAccessRows =
                            DataService.ExecuteQuery<UploadEntityNoAccess>(
                                $"SELECT NoAccessID, EntityID, ReasonID, Timestamp, Comment FROM Entity_NoAccess WHERE EntityID = {asset.MapEntityID}");

                        var assetPhotoRows =
                            DataService.ExecuteQuery<UploadEntityPhoto>(
                                $"SELECT ImageFileName AS ImageName, ImageExtension AS ImageType, Timestamp AS TimeStamp, NULL AS ImageContent FROM Entity_Photo WHERE EntityID = {asset.MapEntityID}");

                        var assetNoteRows =
                            DataService.ExecuteQuery<UploadEntityNote>(
                                $"SELECT NoteID, EntityID, Note, Timestamp FROM Entity_Note WHERE EntityID = {asset.MapEntityID}");

                        var assetAttachmentRows =
                            DataService.ExecuteQuery<UploadEntityAttachement>(
                                $"SELECT AttachmentID, EntityID, AttachmentFileName, AttachmentFileType, Timestamp FROM Entity_Attachment WHERE EntityID = {asset.MapEntityID}");

                        // Same rule as the building: only the first no-access row is used, and
                        // only if IsSet.
                        asset.NoAccess = assetNoAccessRows != null && assetNoAccessRows[0].IsSet() ? assetNoAccessRows[0] : null;
                        asset.Photos = assetPhotoRows?.ToArray() ?? new UploadEntityPhoto[] { };
                        asset.Notes = assetNoteRows?.ToArray() ?? new UploadEntityNote[] { };
                        asset.Attachments = assetAttachmentRows?.ToArray() ?? new UploadEntityAttachement[] { };
                        asset.ObservationResponses = responseRows?.ToArray() ?? new UploadAssetResponseAA[] { };

                        if (asset.Photos != null && asset.Photos.Any())
                        {
                            for (int i = 0; i < asset.Photos.Length; i++)
                            {
                                asset.Photos[i].ImageContent = asset.Photos[i].ImageName.GetImagePath().ConvertPictureToBase64();
                            }

                            // As for the building, the missed count is taken from the original
                            // array before it is replaced.
                            var keptPhotos = CleanPhotos(asset.Photos);
                            asset.MissedPhotoCount = asset.Photos.Length - keptPhotos.Length;
                            asset.Photos = keptPhotos;
                        }
                    }
                    // Assets are copied to the array after each has been filled in within the loop
                    // above.
                    task.Building.Assets = assets.ToArray();
                }
                else
                {
                    // Building.Assets is always set, so DeleteUploadItemData and
                    // DeleteAssociatedFiles can iterate it without a null check.
                    task.Building.Assets = new UploadAsset[] { }; // Empty array if no assets found
                }

                // The task is added with its fully built Building attached; objToSend is returned
                // as is.
                objToSend.Add(task);
            }

            return objToSend;
        }

        #endregion
    }
}
