/*
 * Moves LVM audit data between the server and the local database, using raw SQL run through
 * DataService with values spliced in by string interpolation. InsertDownloadedData writes a
 * downloaded batch into the task, asset, building and lookup tables. GetUploadData reads completed
 * tasks, unsynced no-access attempts, signatures and asset requests and packs them into
 * UploadLvmItem objects, which GetUploadItem and UploadItems expose. Once an item has been sent,
 * DeleteUploadItemData removes its rows and DeleteAssociatedFiles removes its picture files.
 * UpdateAsset and DetermineTaskStatus then recompute the asset's status from whatever tasks
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.Common;
using Eldavel.Mobile.Models.Sync;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Sync;
using System.Net.Http;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.LMV;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Data
{
	/// <summary>
	/// Handles LVM sync to and from server.
	/// </summary>
	public class LvmSyncData : ISyncData<object>
	{
		#region Public Methods

		/// <summary>
		/// Inserts data downloaded from the server.
		/// </summary>
		/// <param name="download">Download items.</param>
		public static void InsertDownloadedData( DownloadLvmItems download )
		{
			/* Tasks */
			foreach( DownloadLvmTask task in download.Tasks )
			{
				// Each downloaded task writes its own Task row plus the Map_Entity, Asset, Site
				// and Building rows of its asset. INSERT OR IGNORE keeps an existing row whose key
				// conflicts, so downloading a task or asset again leaves the local row unchanged.
				// DueDate is first formatted through string interpolation and then quoted.
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Task (TaskID, OrgID, EntityID, TaskStatusID, Priority, DueDate, DueTime, TaskPlanTitle, TaskDescription) " +
					$"VALUES ({task.TaskID}, {task.OrgID}, {task.EntityID}, {task.TaskStatusID.DefaultSql()}, {task.Priority.DefaultSql()}, '{$"{task.DueDate}".OverrideSingleQuote()}', '{task.DueTime.OverrideSingleQuote()}', '{task.TaskTitle.OverrideSingleQuote()}', '{task.TaskDescription.OverrideSingleQuote()}');" );
				// The asset mapping is stored with EntityType 'A', and its BuildingID value is
				// written inside quotes.
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Map_Entity (EntityID, AssetID, EntityType, BuildingID) " +
					$"VALUES ({task.MappedAssetEntity.EntityID}, {task.MappedAssetEntity.AssetID}, 'A', '{task.MappedAssetEntity.Asset.Building.BuildingID}');" );
				// Text columns pass through OverrideSingleQuote and then DefaultSql before being
				// wrapped in quotes, while numeric ids pass through DefaultSql only. Flag is
				// always inserted as 0.
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Asset (AssetID, Name, Barcode, BuildingID, AssetTypeID, AssetSpaceID, Description, FurtherComments, Flag, AssetAreaID) " +
					$"VALUES ({task.MappedAssetEntity.Asset.AssetID.DefaultSql()}, '{task.MappedAssetEntity.Asset.AssetName.OverrideSingleQuote().DefaultSql()}', '{task.MappedAssetEntity.Asset.Barcode.OverrideSingleQuote().DefaultSql()}', " +
					$"{task.MappedAssetEntity.Asset.Building.BuildingID.DefaultSql()}, {task.MappedAssetEntity.Asset.AssetTypeID.DefaultSql()}, {task.MappedAssetEntity.Asset.AssetSpaceID.DefaultSql()}, '{task.MappedAssetEntity.Asset.Description.OverrideSingleQuote().DefaultSql()}', " +
					$"'{task.MappedAssetEntity.Asset.FurtherComments.OverrideSingleQuote().DefaultSql()}', 0, {task.MappedAssetEntity.Asset.AssetAreaID.DefaultSql()});" );
				// The Site row takes its BuildingID from Asset.BuildingID, while the Building row
				// and the map rows read Asset.Building.BuildingID.
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Site (SiteID, SiteName, BuildingID) " +
					$"VALUES ({task.MappedAssetEntity.Asset.Building.Site.SiteID}, '{task.MappedAssetEntity.Asset.Building.Site.SiteName.OverrideSingleQuote()}',{task.MappedAssetEntity.Asset.BuildingID});" );
				// LongLat is turned into text by interpolation before quoting, so the stored value
				// is whatever its string form gives.
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Building (BuildingID, AddressLine1, AddressLine2, City, Postcode, LongLat, SiteID, BuildingName) " +
					$"VALUES ({task.MappedAssetEntity.Asset.Building.BuildingID}, '{task.MappedAssetEntity.Asset.Building.AddressLine1.OverrideSingleQuote()}', '{task.MappedAssetEntity.Asset.Building.AddressLine2.OverrideSingleQuote()}', " +
					$"'{task.MappedAssetEntity.Asset.Building.City.OverrideSingleQuote()}', '{task.MappedAssetEntity.Asset.Building.Postcode.OverrideSingleQuote()}', '{$"{task.MappedAssetEntity.Asset.Building.LongLat}".OverrideSingleQuote()}', {task.MappedAssetEntity.Asset.Building.Site.SiteID}, '{task.MappedAssetEntity.Asset.Building.BuildingName.OverrideSingleQuote()}');" );
			}
			// Runs after the per-task loop and gives each building a single Map_Entity row. Tasks
			// are grouped by their building's BuildingEntityID. For example, three tasks on assets
			// in one building produce one type 'B' row, keyed by that building entity id, with
			// AssetID 0 and the BuildingID of the first task in the group.
			foreach( IGrouping<int, DownloadLvmTask> group in download.Tasks.AsEnumerable().GroupBy( x => x.MappedAssetEntity.Asset.Building.BuildingEntityID ) )
			{
				DataService.ExecuteNonQuery( $"INSERT OR IGNORE INTO Map_Entity (EntityID, AssetID, EntityType, BuildingID) " +
							$"VALUES ({group.Key}, {0}, 'B', '{group.FirstOrDefault().MappedAssetEntity.Asset.Building.BuildingID}');" );
			}
			// From here on the mapping and lookup tables use INSERT OR REPLACE, so a downloaded
			// row overwrites a local row with the same key. The task and asset rows above instead
			// keep the local copy.
			foreach( MapTaskObservation mapObs in download.MapTaskObservations )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Map_TaskObservation (TaskObsID, TaskID, ObservationID) " +
				$@"VALUES ({mapObs.TaskObsID}, {mapObs.TaskID}, {mapObs.ObservationID});" );
			}
			// Only the value id, attribute id, attribute name and asset id are written for each
			// attribute value.
			foreach( AssetAttributeValue attr in download.AssetAttributeValues )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Asset_AttributeValue (AttributeValueID, AttributeID, AttributeName, AssetID) VALUES ({attr.AttributeValueID}, {attr.AssetAttributeID}, '{attr.AttributeName.OverrideSingleQuote()}', {attr.AssetID});" );
			}

			/* Complete download requirments */
			foreach( AssetObservation observation in download.AssetObservation )
			{
				// ResponseList is stored as a quoted text column exactly as the server sent it,
				// after OverrideSingleQuote.
				DataService.ExecuteNonQuery( $@"INSERT OR REPLACE INTO Asset_Observation (ObservationID, Observation, ResponseList, AssetTypeID, OrgID) " +
					$@"VALUES ({observation.ObservationID}, '{observation.Observation.OverrideSingleQuote()}', '{observation.ResponseList.OverrideSingleQuote()}', {observation.AssetTypeID}, {observation.OrgID});" );
			}
			foreach( OrgLookup org in download.OrgLookups )
			{
				DataService.ExecuteNonQuery( $@"INSERT OR REPLACE INTO Org (OrgID, CompanyName, Address, Postcode, Country) " +
					$@"VALUES ({org.OrgID}, '{org.CompanyName.OverrideSingleQuote()}', '{org.Address.OverrideSingleQuote()}', '{org.PostCode.OverrideSingleQuote()}', '{org.Country.OverrideSingleQuote()}');" );
			}
			foreach( SysDocumentType doc in download.SysDocumentType )
			{
				DataService.ExecuteNonQuery( $@"INSERT OR REPLACE INTO sys_DocumentType (DocumentTypeID, DocumentTypeName, DocumentCategoryID) " +
					$@"VALUES ({doc.DocumentTypeID}, '{doc.DocumentTypeName.OverrideSingleQuote()}', {doc.DocumentCategoryID});" );
			}
			foreach( EntitySchematic schematic in download.EntitySchematic )
			{
				DataService.ExecuteNonQuery( $@"INSERT OR REPLACE INTO Entity_Schematic (EntitySchematicID, EntitySchematicName, OrgID) " +
					$@"VALUES ({schematic.EntitySchematicID}, '{schematic.EntitySchematicName.OverrideSingleQuote()}', {schematic.OrgID});" );
			}
			foreach( NoAccessReason reason in download.NoAccessReason )
			{
				DataService.ExecuteNonQuery( $@"INSERT OR REPLACE INTO Sys_NoAccessReasons (ReasonID, ReasonDescription) " +
					$@"VALUES ({reason.ReasonID}, '{reason.ReasonDescription.OverrideSingleQuote()}');" );
			}
			foreach( AssetSpace space in download.AssetSpace )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Asset_Space (AssetSpaceID, AssetSpaceName, OrgID, AssetAreaID) " +
					$@"VALUES ({space.AssetSpaceID}, '{space.AssetSpaceName.OverrideSingleQuote()}',{space.OrgID}, {space.AssetAreaID});" );
			}
			foreach( AssetSample sample in download.AssetSample )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Asset_Sample (SampleID, AnalysisTypeID, AssetID, SampleResultID, DateOfResult, DateofSample) " +
					$@"VALUES ({sample.SampleID}, {sample.AnalysisTypeID},{sample.AssetID}, {sample.SampleResultID}, '{$"{sample.DateOfResult}".OverrideSingleQuote()}','{$"{sample.DateOfSample}".OverrideSingleQuote()}');" );
			}
			foreach( AssetType assetType in download.AssetType )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Asset_Type (AssetTypeID, AssetTypeName, OrgID, AssetCategoryName, AssetCategoryID) " +
					$@"VALUES ({assetType.AssetTypeID}, '{assetType.AssetTypeName.OverrideSingleQuote()}',{assetType.OrgID}, '{assetType.AssetCategoryName.OverrideSingleQuote()}', {assetType.AssetCategoryID});" );
			}
			foreach( AssetArea area in download.AssetArea )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO Asset_Area (AssetAreaID, AssetAreaName, BuildingID, OrgID) " +
					$@"VALUES ({area.AssetAreaID}, '{area.AssetAreaName.OverrideSingleQuote()}', {area.BuildingID},{area.OrgID});" );
			}
			// The boolean IsDefault flag is stored as the integer 1 or 0.
			foreach( var matrixType in download.SysMatrixTypes )
			{
				DataService.ExecuteNonQuery(
					$@"INSERT OR REPLACE INTO sys_MatrixType (MatrixTypeId, MatrixType, IsDefaultMatrixType) " +
					$@"VALUES ({matrixType.MatrixTypeId}, '{matrixType.MatrixType.OverrideSingleQuote()}', {( matrixType.IsDefault ? 1 : 0 )});" );
			}
		}

		/// <summary>
		/// Checks to see whether there is any LVM data marked for sending to the server.
		/// </summary>
		/// <returns></returns>
		public bool HasPendingUploads()
		{
			// UNION merges three sources into one id list: asset request ids, no-access ids and
			// the ids of completed tasks. A row in any one of them makes the answer true. UNION
			// also removes ids that repeat across sources, but that only changes the count, never
			// whether it is above zero.
			List<int> result = DataService.ExecuteQuery<int>( $"SELECT AssetRequestID FROM Asset_Request UNION SELECT NoAccessID FROM Task_NoAccess UNION SELECT TaskID FROM Task WHERE Completed IS NOT NULL" );
			// A null result from ExecuteQuery is treated as nothing pending.
			if( result == null ) return false;
			return result.Count() > 0;
		}

		/// <summary>
		/// Determines if there are any incomplete audits.
		/// </summary>
		/// <returns></returns>
		public bool HasIncompleteAudit()
		{
			// A task counts as an incomplete audit when Started has a value and Completed is still
			// NULL.
			return DataService.ExecuteScalar<int>( $"SELECT COUNT(TaskID) FROM Task WHERE Started IS NOT NULL AND Completed IS NULL;" ) > 0;
		}

		/// <summary>
		/// Gets a task id array:
		/// </summary>
		/// <returns>Task Ids</returns>
		public static int[] GetTaskIds()
		{
			// Whole Task rows are read only to project their ids; a null result yields an empty
			// array.
			List<TaskTable> tasks = DataService.ExecuteQuery<TaskTable>( $"SELECT * FROM Task" );
			return tasks?.Select( x => x.TaskID ).ToArray() ?? new int[ 0 ];
		}

		/// <summary>
		/// Deletes the upload item data for a task.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		public static void DeleteUploadItemData( int taskId )
		{
			// The asset id is looked up before the deletes, because the join runs through the Task
			// row that is removed below. A null result gives 0, which skips the status update.
			int assetId = DataService.ExecuteQuery<IntCast>( $"SELECT AssetID AS PropInt FROM Map_Entity ME JOIN Task T ON ME.EntityID = T.EntityID AND T.TaskID = {taskId};" )?[ 0 ].PropInt ?? 0;

			// Responses must go before their Map_TaskObservation rows, because the subquery finds
			// them through those mapping rows.
			DataService.ExecuteNonQuery( $"DELETE FROM Asset_Response WHERE TaskObsID IN ( SELECT TaskObsID FROM Map_TaskObservation WHERE TaskID = {taskId} );" );
			DataService.ExecuteNonQuery( $"DELETE FROM Map_TaskObservation WHERE TaskID = {taskId} " );
			DataService.ExecuteNonQuery( $"DELETE FROM Task WHERE TaskID = {taskId};" );
			if( assetId != 0 )
			{
				// The status comes from the tasks still left on the asset: NotStarted when there
				// are none, otherwise DetermineTaskStatus. This is the same rule UpdateAsset
				// applies.
				var tasks = AssetTask.GetTasks( assetId );
				int status = (int)TaskStatus.NotStarted;
				if( tasks.Count != 0 )
				{
					status = DetermineTaskStatus( tasks );
				}
				var asset = AssetsData.GetAssetByID( assetId );
				if( asset != null )
				{
					asset.AssetStatusID = status;
					AssetsData.UpdateAsset( asset );
				}
			}
		}

		/// <summary>
		/// Deletes the upload item data.
		/// </summary>
		/// <param name="item">Upload item.</param>
		public static void DeleteUploadItemData( UploadLvmItem item )
		{
			// For each no-access attempt, its Task_NoAccess and Map_Task_NoAccess rows are removed
			// first. Then the attempt either removes the tasks named in Tag (when MarkNoAccess is
			// set) or only lowers their attempt counts.
			if( item.Attempts != null )
			{
				foreach( var attempt in item.Attempts )
				{
					DataService.ExecuteNonQuery( $"DELETE FROM Task_NoAccess WHERE NoAccessId = {attempt.NoAccessID} " );
					DataService.ExecuteNonQuery( $"DELETE FROM Map_Task_NoAccess WHERE NoAccessId = {attempt.NoAccessID};" );

					// Tag is spliced straight into IN (...), so it has to hold a comma-separated
					// list of task ids. Entity ids are read before any task is deleted, so the
					// cleanup below still knows which entities the attempt touched.
					var entityIds = DataService.ExecuteQuery<IntCast>( $"SELECT EntityID AS PropInt FROM Task WHERE TaskID IN ({attempt.Tag});" );

					if( attempt.MarkNoAccess )
					{
						// Attempt photos are stored with the NoAccessID in the TaskID column,
						// which is how FormateAttempts reads them. The entity's rows with TaskID 0
						// are removed as well.
						DataService.ExecuteNonQuery( $"DELETE FROM Entity_Photo WHERE EntityID = {attempt.EntityID} AND (TaskID = {attempt.NoAccessID} OR TaskID = 0 ) ;" );
						DataService.ExecuteNonQuery( $"DELETE FROM Map_TaskObservation WHERE TaskID IN ({attempt.Tag});" );
						DataService.ExecuteNonQuery( $"DELETE FROM Task WHERE TaskID IN ({attempt.Tag});" );
						// Each touched entity is checked once its tasks are gone. With no tasks
						// left, its asset and map row are deleted, and the building goes too when
						// no asset still points at it. Otherwise the asset's status is
						// recalculated from the remaining tasks.
						foreach( int t in entityIds.Select( x => x.PropInt ).ToArray() )
						{
							MapEntity ent = DataService.ExecuteQuery<MapEntity>( $"Select EntityID, BuildingID, AssetID, EntityType FROM Map_Entity WHERE EntityID = {t}" )?.FirstOrDefault();
							if( ent != null )
							{
								int count = DataService.ExecuteScalar<int>( $"SELECT COUNT(*) FROM Task WHERE EntityID = {t}" );
								if( count == 0 )
								{
									DataService.ExecuteNonQuery( $"DELETE FROM Asset WHERE AssetID = {ent.AssetID};" );
									DataService.ExecuteNonQuery( $"DELETE FROM Map_Entity WHERE EntityID = {t};" );
									int Bcount = DataService.ExecuteScalar<int>( $"SELECT COUNT(BuildingID) FROM Asset WHERE BuildingID = {ent.BuildingID};" );
									if( Bcount == 0 )
									{
										DataService.ExecuteNonQuery( $"DELETE FROM Building WHERE BuildingID = {ent.BuildingID};" );
										DataService.ExecuteNonQuery( $"DELETE FROM Map_Entity WHERE EntityID = {attempt.EntityID};" );
									}
								}
								else
								{
									UpdateAsset( ent.AssetID );
								}
							}
						}
					}
					else
					{
						// When the attempt is not marked no-access, the tasks stay and
						// AttemptCount drops by one. Rows already at 0 are skipped, so the count
						// never goes below zero.
						DataService.ExecuteNonQuery( $"UPDATE Task SET AttemptCount = AttemptCount - 1 WHERE AttemptCount != 0 AND TaskID IN ({attempt.Tag});" );
					}
				}
			}
			if( item.Signatures != null )
			{
				foreach( var signature in item.Signatures )
				{
					// Each signature is removed together with its Map_Signature_Task links.
					DataService.ExecuteNonQuery( $"DELETE FROM Signature WHERE SignatureID = {signature.SignatureID} " );
					DataService.ExecuteNonQuery( $"DELETE FROM Map_Signature_Task WHERE SignatureID = {signature.SignatureID};" );
				}
			}
			if( item.AssetRequests != null )
			{
				foreach( var assetRequest in item.AssetRequests )
				{
					// Asset requests are removed one by one by their own ids.
					DataService.ExecuteNonQuery( $"DELETE FROM Asset_Request WHERE AssetRequestID = {assetRequest.AssetRequestID}" );
				}
			}
			if( item.Task != null )
			{
				// Only Entity_Photo and Entity_Note rows with EntityID 1 and TaskID 1 are reached
				// through Map_Task_Photo and Map_Task_Note, the same shape FormatePhoto and
				// FormateNote read. They must be deleted while the map rows still exist, because
				// the subqueries depend on them. The IN list covers the main task and its
				// associated tasks.
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_Photo WHERE EntityID = 1 AND TaskID = 1 AND PhotoID IN (SELECT PhotoId FROM Map_Task_Photo WHERE TaskId IN ({TaskIDs( item.Task )}) AND EntityId = {item.Task.Asset.EntityID})" );
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_Note WHERE EntityID = 1 AND TaskID = 1 AND NoteID IN (SELECT NoteId FROM Map_Task_Note WHERE TaskId IN ({TaskIDs( item.Task )}) AND EntityId = {item.Task.Asset.EntityID})" );

				// Map rows for the main task are removed here; those of the associated tasks are
				// removed in the loop below.
				DataService.ExecuteNonQuery( $"DELETE FROM Map_Task_Photo WHERE TaskId = {item.Task.TaskID} AND EntityId = {item.Task.Asset.EntityID}" );
				DataService.ExecuteNonQuery( $"DELETE FROM Map_Task_Note WHERE TaskId = {item.Task.TaskID} AND EntityId = {item.Task.Asset.EntityID}" );

				// Next, the entity's own photos and notes for this task or for TaskID 0 are
				// removed, and all of its attachments and no-access rows.
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_Photo WHERE EntityID = {item.Task.Asset.EntityID} AND (TaskID = {item.Task.TaskID} OR TaskID = 0 ) ;" );
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_Attachment WHERE EntityID = {item.Task.Asset.EntityID};" );
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_NoAccess WHERE EntityID = {item.Task.Asset.EntityID};" );
				DataService.ExecuteNonQuery( $"DELETE FROM Entity_Note WHERE EntityID = {item.Task.Asset.EntityID} AND (TaskID = {item.Task.TaskID} OR TaskID = 0 ) ;" );

				// The asset's attribute values and samples are deleted even when other tasks still
				// remain on the asset.
				DataService.ExecuteNonQuery( $"DELETE FROM Asset_AttributeValue WHERE AssetID = {item.Task.Asset.AssetID};" );
				DataService.ExecuteNonQuery( $"DELETE FROM Asset_Sample WHERE AssetID = {item.Task.Asset.AssetID};" );
				DataService.ExecuteNonQuery( $"DELETE FROM Asset_Response WHERE TaskObsID IN (SELECT TaskObsID FROM Map_TaskObservation WHERE TaskID = {item.Task.TaskID});" );
				DataService.ExecuteNonQuery( $"DELETE FROM Map_TaskObservation WHERE TaskID = {item.Task.TaskID} " );
				DataService.ExecuteNonQuery( $"DELETE FROM Task WHERE TaskID = {item.Task.TaskID};" );
				// AssociatedTasks are the other completed tasks on the same entity that
				// GetUploadData bundled into this item, so they were sent too and are cleared the
				// same way.
				foreach( var associated in item.Task.AssociatedTasks )
				{
					DataService.ExecuteNonQuery( $"DELETE FROM Map_Task_Photo WHERE TaskId = {associated.TaskID} AND EntityId = {item.Task.Asset.EntityID}" );
					DataService.ExecuteNonQuery( $"DELETE FROM Map_Task_Note WHERE TaskId = {associated.TaskID} AND EntityId = {item.Task.Asset.EntityID}" );

					DataService.ExecuteNonQuery( $"DELETE FROM Entity_Note WHERE EntityID = {item.Task.Asset.EntityID} AND (TaskID = {associated.TaskID} OR TaskID = 0 ) ;" );
					DataService.ExecuteNonQuery( $"DELETE FROM Entity_Photo WHERE EntityID = {item.Task.Asset.EntityID} AND (TaskID = {associated.TaskID} OR TaskID = 0 ) ;" );

					DataService.ExecuteNonQuery( $"DELETE FROM Asset_Response WHERE TaskObsID IN (SELECT TaskObsID FROM Map_TaskObservation WHERE TaskID = {associated.TaskID});" );
					DataService.ExecuteNonQuery( $"DELETE FROM Map_TaskObservation WHERE TaskID = {associated.TaskID} " );
					DataService.ExecuteNonQuery( $"DELETE FROM Task WHERE TaskID = {associated.TaskID};" );
				}

				// The count is taken only after every delete above. Task.EntityID and
				// Asset.EntityID name the same entity, because GetUploadData copies one into the
				// other.
				int count = DataService.ExecuteScalar<int>( $"SELECT COUNT(*) FROM Task WHERE EntityID = {item.Task.EntityID}" );
				if( count == 0 )
				{
					DataService.ExecuteNonQuery( $"DELETE FROM Asset WHERE AssetID = {item.Task.Asset.AssetID};" );
					DataService.ExecuteNonQuery( $"DELETE FROM Map_Entity WHERE EntityID = {item.Task.Asset.EntityID};" );
					// The building is removed only when no Asset row still refers to it.
					if( DataService.ExecuteScalar<int>( $"SELECT COUNT(BuildingID) FROM Asset WHERE BuildingID = {item.Task.Asset.BuildingID};" ) == 0 )
					{
						DataService.ExecuteNonQuery( $"DELETE FROM Building WHERE BuildingID = {item.Task.Asset.BuildingID};" );
					}
					return;
				}
				else
					UpdateAsset( item.Task.AssetID );
			}
		}

		/// <summary>
		/// Sets an asset's AssetStatusID from its remaining tasks: NotStarted when none are left,
		/// otherwise the result of DetermineTaskStatus. An asset id that is not found changes
		/// nothing.
		/// </summary>
		public static void UpdateAsset( int assetId )
		{
			var tasks = AssetTask.GetTasks( assetId );
			int status = (int)TaskStatus.NotStarted;
			if( tasks.Count != 0 )
			{
				status = DetermineTaskStatus( tasks );
			}
			var asset = AssetsData.GetAssetByID( assetId );
			if( asset != null )
			{
				asset.AssetStatusID = status;
				AssetsData.UpdateAsset( asset );
			}
		}

		/// <summary>
		/// Deletes image files associated with an upload item.
		/// </summary>
		/// <param name="item">Item.</param>
		public static void DeleteAssociatedFiles( UploadLvmItem item )
		{
			// Each picture file is deleted under AppSettings.PicturesPath, and any exception is
			// swallowed so one failing file does not stop the rest.
			if( item.Task != null )
			{
				foreach( UploadEntityPhoto photo in item.Task.Asset.Photos )
				{
					try
					{
						File.Delete( Path.Combine( AppSettings.PicturesPath, photo.ImageName ) );
					}
					catch( Exception e )
					{
					}
				}
			}
			if( item.Attempts != null )
			{
				foreach( var attempt in item.Attempts )
				{
					// Attempt photos are the ones FormateAttempts attached to this attempt.
					foreach( UploadEntityPhoto photo in attempt.Photos )
					{
						try
						{
							File.Delete( Path.Combine( AppSettings.PicturesPath, photo.ImageName ) );
						}
						catch( Exception e )
						{
						}
					}
				}
			}
		}

		#endregion
		#region Implement ISyncData

		#region Get data to upload

		/// <summary>
		/// Gets a specified upload item.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <returns>Item.</returns>
		public object GetUploadItem( int id )
		{
			// Passing an id limits the task query to that one task and leaves out no-access
			// attempts. FirstOrDefault returns null when nothing matched.
			return GetUploadData( id ).FirstOrDefault();
		}

		/// <summary>
		/// Gets all upload items.
		/// </summary>
		/// <value>Items.</value>
		public List<object> UploadItems => GetUploadData();

		#endregion

		#endregion
		#region Utility Functions

		/// <summary>
		/// Drops photos whose ImageContent is null or empty. Indices are gathered in ascending
		/// order and reversed, so removing a later entry never shifts an earlier one. For example,
		/// empty photos at indices 1 and 3 of five are removed in the order 3, then 1, leaving the
		/// photos that were at 0, 2 and 4.
		/// </summary>
		private static UploadEntityPhoto[] CleanPhotos( UploadEntityPhoto[] photos )
		{
			List<int> toRemove = new List<int>();
			for( int i = 0; i < photos.Length; i++ )
			{
				if( photos[ i ].ImageContent == null || photos[ i ].ImageContent.Length == 0 )
				{
					toRemove.Add( i );
				}
			}
			toRemove.Reverse();
			foreach( int removal in toRemove )
			{
				photos = photos.RemoveAt( removal );
			}
			return photos;
		}

		/// <summary>
		/// Gets the data for upload.
		/// </summary>
		/// <param name="taskId">Task identifier: if provided, only 1 upload item is returned, otherwise all upload items are returned.</param>
		/// <returns>List of upload lvm items.</returns>
		private static List<object> GetUploadData( int taskId = 0 )
		{
			List<object> returnItems = new List<object>();

			/* Tasks */
			List<UploadLvmTaskItem> taskItems = DataService.ExecuteQuery<UploadLvmTaskItem>( $"SELECT t.TaskID, t.TaskStatusID, t.EntityID, t.Started, t.Completed, t.CompletionComment AS CompletionComments, me.AssetID, " +
				$"(SELECT COUNT(t1.TaskId) FROM Task t1 WHERE t1.EntityId = t.EntityID AND t1.taskid IS NOT t.taskid) AS Associated," +
				$"(SELECT COUNT(t1.TaskId) FROM Task t1 WHERE t1.EntityId = t.EntityID AND Completed IS NULL and t1.taskid is not t.taskid) AS AssociatedNotComplete " +
				$"FROM Task t JOIN Map_Entity me ON me.EntityID = t.EntityID WHERE {( taskId != 0 ? $"t.TaskID={taskId}" : "t.Completed IS NOT NULL" )} AND EntityType = 'A';" );

			/* No Access attempts */
			List<Attempts> attempts = new List<Attempts>();
			// No-access attempts are read only for a full upload. For a single task the list stays
			// empty.
			if( taskId == 0 )
			{
				// Only attempts with IsSynced = 0 are picked up.
				attempts = DataService.ExecuteQuery<Attempts>( $"SELECT NoAccessID, EntityID, ReasonID, TimeStamp, Comment, Tag, MarkNoAccess, SignatureBase, SignedPerson FROM Task_NoAccess WHERE IsSynced = 0" );
			}
			if( attempts != null && attempts.Count != 0 )
			{
				// Adds each attempt's photos and their Base64 image content.
				FormateAttempts( attempts );
			}

			/* Signatures */
			List<Signatures> signatures = DataService.ExecuteQuery<Signatures>( $"SELECT SignatureID, SignatureBase, SignedPerson, SignedDatetime FROM Signature" );
			if( signatures != null && signatures.Count != 0 )
			{
				// Adds to each signature the ids of the tasks it is mapped to.
				FormateSignature( signatures );
			}

			/* Asset Requests */
			List<AssetRequest> assetRequests = DataService.ExecuteQuery<AssetRequest>( $"SELECT AssetRequestID, AssetID, Barcode, RequestedDatetime FROM Asset_Request" );

			/* Return */
			if( taskItems == null || taskItems.Count == 0 )
			{
				if( attempts != null && attempts.Count != 0 && assetRequests != null && assetRequests.Count != 0 )
				{
					returnItems.Add( new UploadLvmItem { Attempts = attempts.ToArray(), AssetRequests = assetRequests.ToArray() } );
				}
				else
				{
					if( attempts != null && attempts.Count != 0 )
					{
						returnItems.Add( new UploadLvmItem { Attempts = attempts.ToArray() } );
					}
					if( assetRequests != null && assetRequests.Count != 0 )
					{
						returnItems.Add( new UploadLvmItem { AssetRequests = assetRequests.ToArray() } );
					}
				}
				return returnItems;
			}
			foreach( UploadLvmTaskItem taskItem in taskItems )
			{
				// A task already bundled as an associated task of an earlier item is skipped. For
				// example, if tasks 10 and 11 are both completed on one entity, the item for 10
				// carries 11 as an associated task, and 11 gets no item of its own.
				if( AlreadyInList( returnItems, taskItem.TaskID ) )
					continue;
				// Associated tasks are the other completed tasks on the same entity, excluding
				// this task.
				List<UploadTaskItem> associatedTasks = DataService.ExecuteQuery<UploadTaskItem>( $"SELECT t1.TaskId, TaskStatusId, EntityId, Started, Completed, CompletionComment AS CompletionComments FROM Task t1 WHERE t1.Completed IS NOT NULL AND t1.EntityId = {taskItem.EntityID} AND t1.taskid IS NOT {taskItem.TaskID}" );
				taskItem.AssociatedTasks = associatedTasks != null ? associatedTasks.ToArray() : new UploadTaskItem[ 0 ];

				// The asset is joined to its building so that LongLat can be sent along with the
				// asset fields.
				var asset = DataService.ExecuteQuery<UploadAsset>( $"SELECT a.AssetID, b.BuildingID, a.AssetTypeID, a.Barcode, a.Description, a.Name, a.FurtherComments, a.AssetAreaID, b.LongLat FROM Asset a INNER JOIN Building b ON a.BuildingID = b.BuildingID WHERE AssetID = {taskItem.AssetID}" )
								.FirstOrDefault();
				// The task's EntityID is copied onto the asset, so the later cleanup keyed on
				// Asset.EntityID hits the same entity.
				asset.EntityID = taskItem.EntityID;
				// The literal text "null" stored in FurtherComments is sent as a real null.
				if( asset.FurtherComments == "null" )
				{
					asset.FurtherComments = null;
				}

				// Comma-separated list of the main task id followed by the associated ids, used in
				// the IN clauses below.
				string taskids = TaskIDs( taskItem );

				/* Complete task requirements */
				List<UploadEntityPhoto> photos = DataService.ExecuteQuery<UploadEntityPhoto>( $"SELECT ImageFileName AS ImageName, ImageExtension AS ImageType , Timestamp AS TimeStamp ,Null  AS ImageContent FROM Entity_Photo WHERE {( taskids.IsNullOrEmpty() ? string.Empty : $" TaskID IN ({taskids})" )} AND EntityID  = {taskItem.EntityID}" ) ?? new List<UploadEntityPhoto>();
				List<UploadEntityNote> notes = DataService.ExecuteQuery<UploadEntityNote>( $"SELECT NoteID, EntityID, Note, Timestamp FROM Entity_Note WHERE {( taskids.IsNullOrEmpty() ? string.Empty : $"TaskID IN ({taskids})" )} AND EntityID = {taskItem.EntityID}" ) ?? new List<UploadEntityNote>();
				// Responses are matched to the listed tasks through Map_TaskObservation and
				// filtered to this asset.
				List<UploadAssetResponse> assetResponses = DataService.ExecuteQuery<UploadAssetResponse>( $"SELECT ar.TaskObsID, Response AS ResponseJson, RagResult FROM Asset_Response ar INNER JOIN Map_TaskObservation mto ON mto.TaskObsID = ar.TaskObsID WHERE TaskID IN ({taskids}) AND AssetID = {asset.AssetID};" );
				List<UploadAssetAttributeValue> attributeValues = DataService.ExecuteQuery<UploadAssetAttributeValue>( $"SELECT AttributeValueID, AttributeValue, AssetID FROM Asset_AttributeValue WHERE AssetID = {taskItem.AssetID}" );
				List<UploadAssetSample> assetSamples = DataService.ExecuteQuery<UploadAssetSample>( $"SELECT SampleID, AssetID, AnalysisTypeID, DateOfSample, SampleResultID, DateOfResult, MatrixTypeId, Temperature FROM Asset_Sample WHERE AssetID = {taskItem.AssetID}" );
				// Adds the photos and notes that are linked to the tasks through the map tables.
				photos.AddRange( FormatePhoto( taskids, taskItem.EntityID ) );
				notes.AddRange( FormateNote( taskids, taskItem.EntityID ) );
				asset.Photos = photos.Any() ? photos.ToArray() : new UploadEntityPhoto[ 0 ];
				asset.Notes = notes.Any() ? notes.ToArray() : new UploadEntityNote[ 0 ];
				asset.AssetResponses = assetResponses != null ? assetResponses.ToArray() : new UploadAssetResponse[ 0 ];
				asset.AttributeValues = attributeValues != null ? attributeValues.ToArray() : new UploadAssetAttributeValue[ 0 ];
				asset.AssetSamples = assetSamples != null ? assetSamples.ToArray() : new UploadAssetSample[ 0 ];
				// The asset's overall RAG result is derived from all of its responses.
				asset.RAG = DetermineRAGResult( asset.AssetResponses );

				if( asset.Photos != null && asset.Photos.Any() )
				{
					// Each photo's image is loaded from its file as Base64. Photos that come back
					// null or empty are dropped and counted. For example, four photos with one
					// empty result send three photos with MissedPhotoCount 1.
					for( int i = 0; i < asset.Photos.Length; i++ )
					{
						asset.Photos[ i ].ImageContent = asset.Photos[ i ].ImageName.GetImagePath().ConvertPictureToBase64();
					}

					var keptPhotos = CleanPhotos( asset.Photos );
					asset.MissedPhotoCount = asset.Photos.Length - keptPhotos.Length;
					asset.Photos = keptPhotos;
				}
				taskItem.Asset = asset;
				returnItems.Add( new UploadLvmItem { Task = taskItem } );
			}
			// Attempts, signatures and asset requests are attached only to the first item, so they
			// go out once per batch rather than once per task.
			if( attempts != null && attempts.Count != 0 )
			{
				( ( UploadLvmItem )returnItems[ 0 ] ).Attempts = attempts.ToArray();
			}
			if( signatures != null && signatures.Count != 0 )
			{
				( ( UploadLvmItem )returnItems[ 0 ] ).Signatures = signatures.ToArray();
			}
			if( assetRequests != null && assetRequests.Count != 0 )
			{
				( ( UploadLvmItem )returnItems[ 0 ] ).AssetRequests = assetRequests.ToArray();
			}
			return returnItems;
		}

		/// <summary>
		/// Gets the associated task photos.
		/// </summary>
		/// <returns>The associated task photos.</returns>
		/// <param name="taskId">Task identifiers, comma separated.</param>
		/// <param name="entityId">Entity identifier.</param>
		private static List<UploadEntityPhoto> FormatePhoto( string taskId, int entityId )
		{
			// Only photo rows with EntityID 1 and TaskID 1 qualify; the real task and entity come
			// from the Map_Task_Photo row. A null result becomes an empty list.
			return DataService.ExecuteQuery<UploadEntityPhoto>( $"SELECT ImageFileName AS ImageName, ImageExtension AS ImageType , Timestamp AS TimeStamp ,Null  AS ImageContent FROM Entity_Photo p JOIN Map_Task_Photo tp ON tp.PhotoId = p.PhotoID AND p.EntityID = 1 AND p.TaskID = 1 WHERE tp.TaskId in ({taskId}) AND tp.EntityId = {entityId}" ) ?? new List<UploadEntityPhoto>();
		}

		/// <summary>
		/// Gets the associate task notes.
		/// </summary>
		/// <returns>The associate task notes.</returns>
		/// <param name="taskId">Task identifiers, comma separated.</param>
		/// <param name="entityId">Entity identifier.</param>
		private static List<UploadEntityNote> FormateNote( string taskId, int entityId )
		{
			// Same pattern for notes; the EntityID returned comes from the map row, not from the
			// note row.
			return DataService.ExecuteQuery<UploadEntityNote>( $"SELECT n.NoteID, tn.EntityID, Note, Timestamp FROM Entity_Note n JOIN Map_Task_Note tn ON tn.NoteId = n.NoteID AND n.EntityID = 1 AND n.TaskID = 1 WHERE tn.TaskId in ({taskId}) AND tn.EntityId = {entityId}" ) ?? new List<UploadEntityNote>();
		}

		private static void FormateSignature( List<Signatures> signatures )
		{
			foreach( var signature in signatures )
			{
				// Each signature is filled with the ids of the tasks it is mapped to; a null
				// result gives an empty array.
				List<IntCast> tasks = DataService.ExecuteQuery<IntCast>( $"SELECT TaskID AS PropInt FROM Map_Signature_Task WHERE SignatureID = {signature.SignatureID}" );
				signature.TaskIDs = tasks != null ? tasks.Select( x => x.PropInt ).ToArray() : new int[ 0 ];
			}
		}

		private static void FormateAttempts( List<Eldavel.Mobile.Shared.Models.LMV.Attempts> attempts )
		{
			foreach( var attempt in attempts )
			{
				// Attempt photos are the entity's photos whose TaskID column holds the attempt's
				// NoAccessID.
				List<UploadEntityPhoto> photos = DataService.ExecuteQuery<UploadEntityPhoto>( $"SELECT ImageFileName AS ImageName, ImageExtension AS ImageType, Timestamp AS TimeStamp, Null AS ImageContent FROM Entity_Photo WHERE EntityID = {attempt.EntityID} AND TaskID = {attempt.NoAccessID}" );
				attempt.Photos = photos != null ? photos.ToArray() : new UploadEntityPhoto[ 0 ];

				if( attempt.Photos != null && attempt.Photos.Any() )
				{
					for( int i = 0; i < attempt.Photos.Length; i++ )
					{
						attempt.Photos[ i ].ImageContent = attempt.Photos[ i ].ImageName.GetImagePath().ConvertPictureToBase64();
					}

					var keptPhotos = CleanPhotos( attempt.Photos );
					attempt.MissedPhotoCount = attempt.Photos.Length - keptPhotos.Length;
					attempt.Photos = keptPhotos;
				}
			}
		}

		/// <summary>
		/// Every entry is cast to UploadLvmItem and its Task is read. This works because the list
		/// holds only task items while the task loop is still running. A match on either the main
		/// task or any associated task counts.
		/// </summary>
		private static bool AlreadyInList( List<object> returnItems, int findId )
		{
			foreach( UploadLvmItem lvmItem in returnItems )
			{
				if( lvmItem.Task.TaskID == findId )
				{
					return true;
				}
				foreach( UploadTaskItem item in lvmItem.Task.AssociatedTasks )
				{
					if( item.TaskID == findId )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The worst result wins: Red over Amber over Green, and any other value is ignored. An
		/// empty array gives Green. For example, Amber, Green, Red gives Red, and Amber then Green
		/// gives Amber.
		/// </summary>
		private static string DetermineRAGResult( UploadAssetResponse[] responses )
		{
			string returner = "Green";
			foreach( var response in responses )
			{
				if( response.RagResult == "Red" )
				{
					returner = "Red";
				}
				else if( response.RagResult == "Amber" && returner == "Green" )
				{
					returner = "Amber";
				}
			}
			return returner;
		}

		/// <summary>
		/// Results depend on the order of the tasks. A CompletedWithNoAccess task returns
		/// Constants.NOACCESS at once, and a Process task returns Process. Seeing both a Completed
		/// and a NotStarted task returns Process. If every task is NotStarted, including an empty
		/// list (0 equals 0), the result is NotStarted; otherwise it is Constants.COMPLETEAUDIT.
		/// For example, Completed, NotStarted, CompletedWithNoAccess returns Process at the second
		/// task.
		/// </summary>
		private static int DetermineTaskStatus( List<TaskView> tasks )
		{
			int completedCount = 0;
			int notStartedCount = 0;
			foreach( var task in tasks )
			{
				switch( ( TaskStatus )task.TaskStatusID )
				{
					case TaskStatus.CompletedWithNoAccess:
						return Constants.NOACCESS;
					case TaskStatus.Completed:
						completedCount++;
						break;
					case TaskStatus.Process:
						return (int)TaskStatus.Process;
					case TaskStatus.NotStarted:
						notStartedCount++;
						break;
					default:
						break;
				}
				if( completedCount != 0 && notStartedCount != 0 )
				{
					return (int)TaskStatus.Process;
				}
			}
			if( notStartedCount == tasks.Count )
			{
				return (int)TaskStatus.NotStarted;
			}
			return Constants.COMPLETEAUDIT;
		}

		/// <summary>
		/// Builds a list such as "12 ,15 ,18" from the main task id followed by each associated
		/// task id, for use in the SQL IN clauses.
		/// </summary>
		private static string TaskIDs( UploadLvmTaskItem item )
		{
			var taskids = new StringBuilder( item.TaskID.ConvertToString() );
			foreach( var associatedTask in item.AssociatedTasks )
			{
				taskids.Append( $" ,{associatedTask.TaskID}" );
			}
			return taskids.ToString();
		}

		#endregion
	}
}
