/*
 * Exercises the mobile data layer against the device database: generic reads and writes with
 * automatic schema repair, then download, upload-item assembly and post-upload deletion for the
 * LVM, Asset Auditor and LIMS sync flavours. Each test opens a Phone with `using`, so the database
 * and folders it touches are scoped to that test. The helpers N and Sql send raw SQL through
 * DataService, and Picture writes a real image file so upload items carry content and deletion can
 * be checked on disk. The upload tests follow one order: insert data, read the upload items,
 * delete the files, then delete the rows, checking which rows survive.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.AssetAuditor;
using Eldavel.Mobile.Models.Sync;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Data.LIMS;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.LMV;
using Lims = Eldavel.Mobile.Shared.Models.LIMS.Sync;

namespace Eldavel.Tests
{
    public class LibraryDataTests
    {
        /// <summary>
        /// Runs a scalar query and reads it as an int; used for counts and for reading back a
        /// single id or status.
        /// </summary>
        static int N(string sql) => DataService.ExecuteScalar<int>(sql);

        static void Sql(string sql) => DataService.ExecuteNonQuery(sql);

        /// <summary>
        /// The camera call writes a file at the returned path under the pictures folder, so later
        /// File.Exists checks show whether upload deletion removed it.
        /// </summary>
        static string Picture(string name)
        {
            string path = Path.Combine(AppSettings.PicturesPath, name);
            StandIn.Camera.TakePicture(path);
            return path;
        }

        [Fact]
        public void DataServiceReadsWritesAndRepairsTheSchema()
        {
            using var phone = new Phone(signIn: false);
            var asset = new Asset { Name = "Tap", BuildingID = 30 };
            // ExecuteInsert returns the affected row count; the read that follows uses
            // asset.AssetID, so the insert must write the new key back onto the object.
            Assert.Equal(1, DataService.ExecuteInsert(asset));
            asset.Name = "Tap 2";
            DataService.ExecuteUpdate(asset);
            Assert.Equal("Tap 2", DataService.ReadByPrimaryId<Asset>(asset.AssetID).Name);
            asset.Barcode = "EV1";
            // Replacing on an existing key keeps a single row, which is why the unfiltered scalar
            // query below and the count of 0 after one delete both hold.
            Assert.Equal(1, DataService.ExecuteInsertOrReplace(asset));
            Assert.Equal("EV1", DataService.ExecuteScalar<string>("SELECT Barcode FROM Asset"));
            // A query that matches nothing yields null rather than an empty list.
            Assert.Null(DataService.ExecuteQuery<Asset>("SELECT * FROM Asset WHERE AssetID = 999"));
            DataService.ExecuteDelete(asset);
            Assert.Equal(0, N("SELECT COUNT(*) FROM Asset"));
            DataService.ExecuteInsert(asset);
            // The key-only overload deletes the same row as the object overload above.
            DataService.ExecuteDelete<Asset>(asset.AssetID);
            Assert.Equal(0, N("SELECT COUNT(*) FROM Asset"));
            // A null object is not inserted and reports 0 rows instead of throwing.
            Assert.Equal(0, DataService.ExecuteInsert<Asset>(null));

            // Repairs: the missing table or column is added and the statement runs again.
            using (var db = new SQLiteConnection(AppSettings.DbPath))
            {
                // A separate raw connection drops tables and columns without DataService knowing,
                // leaving the database with parts of the schema missing.
                db.Execute("DROP TABLE Map_Task_Photo");
                db.Execute("DROP TABLE Map_Task_Note");
                db.Execute("ALTER TABLE Asset DROP COLUMN IsAssetExist");
                db.Execute("ALTER TABLE Asset DROP COLUMN IsAssetComplete");
            }
            // The insert targets a dropped table; DataService recreates it and reruns the
            // statement, so the row is there.
            Sql("INSERT INTO Map_Task_Photo (PhotoId, TaskId, EntityId) VALUES (1, 101, 1070)");
            Assert.Equal(1, N("SELECT COUNT(*) FROM Map_Task_Photo"));
            // The recreated note table is empty, so the query gives null, not an error.
            Assert.Null(DataService.ExecuteQuery<Eldavel.Mobile.Models.Common.IntCast>("SELECT NoteId AS PropInt FROM Map_Task_Note"));
            // The first call after a repair returns the result of the statement run again.
            Sql("INSERT INTO Asset (Name) VALUES ('Basin')");
            // The filter names a dropped column; once it is added back, existing rows read 0 for
            // it, so the row inserted just before still matches.
            Assert.Equal("Basin", Assert.Single(DataService.ExecuteQuery<Asset>("SELECT * FROM Asset WHERE IsAssetExist = 0")).Name);
            Assert.Equal(1, N("SELECT COUNT(*) FROM Asset WHERE IsAssetComplete = 0"));
            using (var db = new SQLiteConnection(AppSettings.DbPath))
                db.Execute("ALTER TABLE Asset DROP COLUMN IsAssetExist");
            // The object insert names the dropped column; after the repair it is rerun, stores the
            // true value as 1 and reports 1 row.
            Assert.Equal(1, DataService.ExecuteInsert(new Asset { Name = "Shower", IsAssetExist = true }));
            Assert.Equal(1, N("SELECT COUNT(*) FROM Asset WHERE Name = 'Shower' AND IsAssetExist = 1"));
            // A fresh connection confirms that the repairs were written to the file and not only
            // held inside DataService.
            using (var db = new SQLiteConnection(AppSettings.DbPath))
                Assert.True(db.GetTableInfo("Map_Task_Note").Count > 0 && db.GetTableInfo("Asset").Any(c => c.Name == "IsAssetComplete"));
            // A repair that does not fix the error is not run again; an error no repair handles
            // reaches the caller.
            Assert.Null(DataService.ExecuteQuery<Asset>("SELECT IsAssetExist FROM Building"));
            // A second connection holds an exclusive transaction, so every write from DataService
            // fails with a locking error that no repair handles.
            using (var locker = new SQLiteConnection(AppSettings.DbPath))
            {
                locker.Execute("BEGIN EXCLUSIVE");
                Assert.Throws<SQLiteException>(() => DataService.ExecuteUpdate(asset));
                Assert.Throws<SQLiteException>(() => DataService.ExecuteDelete(asset));
                Assert.Throws<SQLiteException>(() => Sql("DELETE FROM Asset"));
                // Rolling back releases the lock before the connection is disposed.
                locker.Execute("ROLLBACK");
            }
        }

        [Fact]
        public void LvmDownloadUploadAndDeleteThroughTheService()
        {
            using var phone = new Phone();
            // These tables must all be filled by the download; clearing them first, along with
            // Task, Map_Entity and Building, ensures the counts below come from this download
            // alone.
            string[] tables = { "Asset", "Site", "Asset_Observation", "Map_TaskObservation", "Org", "Asset_Sample", "Asset_Type", "Asset_AttributeValue", "Asset_Area", "Asset_Space", "sys_MatrixType", "Sys_NoAccessReasons" };
            foreach (string table in tables.Concat(new[] { "Task", "Map_Entity", "Building" }))
                Sql("DELETE FROM " + table);
            var service = new LvmTaskService();
            // Task.Run moves the async call onto the thread pool, so blocking on GetResult cannot
            // deadlock on a context captured by the test thread.
            var latest = Task.Run(() => service.GetLatestTasksAsync("", new int[0])).GetAwaiter().GetResult();
            Assert.True(latest.Success);
            LvmSyncData.InsertDownloadedData((DownloadLvmItems)latest.Result);
            Assert.Equal(3, N("SELECT COUNT(*) FROM Task"));
            Assert.Equal(3, N("SELECT COUNT(*) FROM Map_Entity WHERE EntityType = 'A'"));
            Assert.Equal(2, N("SELECT COUNT(*) FROM Map_Entity WHERE EntityType = 'B'"));
            // The building's location is stored as a single comma-joined string.
            Assert.Equal("51.5074,-0.1278", DataService.ExecuteScalar<string>("SELECT LongLat FROM Building WHERE BuildingID = 30"));
            foreach (string table in tables)
                Assert.True(N("SELECT COUNT(*) FROM " + table) > 0, table);
            Assert.True(Task.Run(() => service.GetNewTaskCountAsync("2026-01-01T00:00:00")).GetAwaiter().GetResult().Success);

            var sync = new LvmSyncData();
            // A fresh download has no started or completed tasks, so neither check is true yet.
            Assert.False(sync.HasPendingUploads());
            Assert.False(sync.HasIncompleteAudit());
            // A Started value without Completed is what makes an audit incomplete.
            Sql("UPDATE Task SET Started = '2026-12-01' WHERE TaskID = 101");
            Assert.True(sync.HasIncompleteAudit());
            // 101 done with 106 (same asset) beside it; 105 still to do keeps the asset.
            Sql("UPDATE Task SET Completed = '2026-12-01', TaskStatusID = 2 WHERE TaskID = 101");
            // Task 106 is already completed on entity 1070, the same entity as 101, and 105 is on
            // it but not started; the expected result is that 106 rides along with 101 while 105
            // keeps the asset.
            Sql("INSERT INTO Task (TaskID, EntityID, TaskStatusID, Started, Completed) VALUES (106, 1070, 2, 'a', 'b'), (105, 1070, 0, NULL, NULL)");
            Assert.True(sync.HasPendingUploads());
            Assert.False(sync.HasIncompleteAudit());
            string photo = Picture("p1.jpg");
            // The 'gone.jpg' row has no file behind it, which gives the MissedPhotoCount of 1
            // checked below.
            Sql("INSERT INTO Entity_Photo (EntityID, TaskID, ImageFileName, ImageExtension) VALUES (1070, 101, 'p1.jpg', 'jpg'), (1070, 106, 'gone.jpg', 'jpg')");
            Sql("INSERT INTO Entity_Note (EntityID, TaskID, Note) VALUES (1070, 101, 'Seen')");
            // Rows mapped to a task (EntityID 1, TaskID 1): 106's go up with 101, 102's stay.
            string mapped = Picture("m106.jpg");
            Sql("INSERT INTO Entity_Photo (PhotoID, EntityID, TaskID, ImageFileName, ImageExtension) VALUES (11, 1, 1, 'm106.jpg', 'jpg'), (12, 1, 1, 'm102.jpg', 'jpg')");
            Sql("INSERT INTO Entity_Note (NoteID, EntityID, TaskID, Note) VALUES (11, 1, 1, 'Later'), (12, 1, 1, 'Other')");
            Sql("INSERT INTO Map_Task_Photo (PhotoId, TaskId, EntityId) VALUES (11, 106, 1070), (12, 102, 1071)");
            Sql("INSERT INTO Map_Task_Note (NoteId, TaskId, EntityId) VALUES (11, 106, 1070), (12, 102, 1071)");
            // Of the two responses, Amber outranks Green, so the asset's RAG is expected to be
            // Amber.
            Sql("INSERT INTO Asset_Response (AssetID, TaskObsID, Response, RagResult) VALUES (70, 301, '\"Good\"', 'Green'), (70, 302, '\"Leak\"', 'Amber')");
            Sql("INSERT INTO Asset_AttributeValue (AttributeValueID, AttributeValue, AssetID) VALUES (403, 'Acme', 70)");
            // The no-access row is tagged with task 102 and is expected to travel as an attempt in
            // 101's upload item.
            Sql("INSERT INTO Task_NoAccess (EntityID, ReasonID, Tag, MarkNoAccess) VALUES (1071, 1, '102', 0)");
            Sql("INSERT INTO Signature (SignatureID, SignatureBase, SignedPerson) VALUES (7, 'c2ln', 'Sam')");
            Sql("INSERT INTO Map_Signature_Task (SignatureID, TaskID) VALUES (7, 101)");
            Sql("INSERT INTO Asset_Request (AssetID, Barcode) VALUES (72, 'EV000072')");
            // The asset's status is set here so the deletion below can be seen resetting it to 0.
            Sql("UPDATE Asset SET AssetStatusID = 2 WHERE AssetID = 70");

            // Only 101 becomes an item: 106 is nested in it as an associated task, and 105 is not
            // completed.
            var items = sync.UploadItems;
            var item = Assert.IsType<UploadLvmItem>(Assert.Single(items));
            Assert.Equal(101, item.Task.TaskID);
            Assert.Equal(106, Assert.Single(item.Task.AssociatedTasks).TaskID);
            var asset = item.Task.Asset;
            // The direct photo comes first, then the photo mapped through Map_Task_Photo; m102.jpg
            // is excluded because its mapping points to task 102.
            Assert.Equal(new[] { "p1.jpg", "m106.jpg" }, asset.Photos.Select(p => p.ImageName));
            // Non-empty ImageContent shows that each listed file was read from disk.
            Assert.All(asset.Photos, p => Assert.False(string.IsNullOrEmpty(p.ImageContent)));
            Assert.Equal(1, asset.MissedPhotoCount);
            Assert.Equal(new[] { "Seen", "Later" }, asset.Notes.Select(n => n.Note));
            Assert.Equal(2, asset.AssetResponses.Length);
            Assert.Equal("Amber", asset.RAG);
            Assert.Equal("Acme", Assert.Single(asset.AttributeValues).AttributeValue);
            Assert.Single(asset.AssetSamples);
            Assert.Equal("102", Assert.Single(item.Attempts).Tag);
            Assert.Equal(new[] { 101 }, Assert.Single(item.Signatures).TaskIDs);
            Assert.Single(item.AssetRequests);

            Assert.True(Task.Run(() => service.SendCompletedTaskAsync(items)).GetAwaiter().GetResult().Result);
            // The server records the endpoint path of the completed-task upload it received.
            Assert.Contains("MonitoringVisit/SendCompleted/V2", phone.Store);
            // Files are removed while the item still lists them, then the rows are deleted.
            LvmSyncData.DeleteAssociatedFiles(item);
            LvmSyncData.DeleteUploadItemData(item);
            Assert.False(File.Exists(photo) || File.Exists(mapped));
            // 101 and 106 are gone; 105, not yet done, stays along with the untouched tasks.
            Assert.Equal(new[] { 102, 103, 105 }, LvmSyncData.GetTaskIds().OrderBy(x => x));
            // Only photo 12 and note 12 survive, because they are mapped to task 102, which was
            // not uploaded.
            Assert.Equal((1, 12, 1, 12), (N("SELECT COUNT(*) FROM Entity_Photo"), N("SELECT PhotoID FROM Entity_Photo"), N("SELECT COUNT(*) FROM Entity_Note"), N("SELECT NoteID FROM Entity_Note")));
            foreach (string table in new[] { "Task_NoAccess", "Signature", "Map_Signature_Task", "Asset_Request" })
                Assert.Equal(0, N("SELECT COUNT(*) FROM " + table));
            Assert.Equal(0, N("SELECT COUNT(*) FROM Asset_Response") + N("SELECT COUNT(*) FROM Map_TaskObservation WHERE TaskID = 101"));
            Assert.Equal(0, N("SELECT COUNT(*) FROM Asset_Sample WHERE AssetID = 70") + N("SELECT COUNT(*) FROM Asset_AttributeValue WHERE AssetID = 70"));
            Assert.Equal(0, N("SELECT AssetStatusID FROM Asset WHERE AssetID = 70"));
            // Rows belonging to other assets and tasks remain: four observation mappings, two
            // attribute values and three assets.
            Assert.Equal((4, 2, 3), (N("SELECT COUNT(*) FROM Map_TaskObservation"), N("SELECT COUNT(*) FROM Asset_AttributeValue"), N("SELECT COUNT(*) FROM Asset")));
            Assert.False(sync.HasPendingUploads());
        }

        [Fact]
        public void LvmRollUpsOfRagAndTaskStatus()
        {
            using var phone = new Phone();
            // RAG: Red wins over Amber, Amber over Green, no responses give Green.
            Sql("UPDATE Task SET Completed = 'x' WHERE TaskID = 103");
            Assert.Equal("Green", ((UploadLvmItem)new LvmSyncData().GetUploadItem(103)).Task.Asset.RAG);
            // Red beside Amber gives Red.
            Sql("INSERT INTO Asset_Response (AssetID, TaskObsID, RagResult) VALUES (72, 309, 'Red'), (72, 310, 'Amber')");
            Assert.Equal("Red", ((UploadLvmItem)new LvmSyncData().GetUploadItem(103)).Task.Asset.RAG);

            // The asset's status after a task is removed, from the tasks left on it.
            void Left(int first, int second, int expected)
            {
                Sql($"UPDATE Task SET TaskStatusID = {first} WHERE TaskID = 103");
                // INSERT OR REPLACE lets the helper run again with the same task ids; 108 is added
                // each time only so that its removal triggers the status recalculation.
                Sql($"INSERT OR REPLACE INTO Task (TaskID, EntityID, TaskStatusID) VALUES (107, 1072, {second}), (108, 1072, 0)");
                LvmSyncData.DeleteUploadItemData(108);
                Assert.Equal(expected, N("SELECT AssetStatusID FROM Asset WHERE AssetID = 72"));
            }
            // Statuses {2, 0} left on the asset give 1; the cases after show {2, 3} giving 3, {2,
            // 2} giving 2, {0, 0} giving 0 and {0, 1} giving 1.
            Left(2, 0, 1);
            Left(2, 3, 3);
            Left(2, 2, 2);
            Left(0, 0, 0);
            Left(0, 1, 1);
            Sql("DELETE FROM Task WHERE TaskID IN (103, 107)");
            // With no other tasks on the entity, removing the last task resets the asset's status
            // to 0.
            Sql("INSERT INTO Task (TaskID, EntityID, TaskStatusID) VALUES (108, 1072, 2)");
            LvmSyncData.DeleteUploadItemData(108);
            Assert.Equal(0, N("SELECT AssetStatusID FROM Asset WHERE AssetID = 72"));
        }

        /// <summary>
        /// Builds a two-task download whose schematic name varies, so a second download can be
        /// checked for replacing the first; task 11's address contains an apostrophe, and the two
        /// addresses sort in the reverse order of the task ids.
        /// </summary>
        static DownloadAssetAuditorItems AuditDownload(string name) => new DownloadAssetAuditorItems
        {
            EntitySchematic = new[] { new EntitySchematic { EntitySchematicID = 1, EntitySchematicName = name } },
            NoAccessReason = new[] { new NoAccessReason { ReasonID = 1, ReasonDescription = "Locked" } },
            AssetSpace = new[] { new AssetSpace { AssetSpaceID = 5, AssetSpaceName = "Kitchen" } },
            AssetType = new[] { new DownloadAssetType { AssetTypeID = 60, AssetTypeName = "Boiler", Observations = new[] { new AssetObservation { ObservationID = 201, Observation = "Condition", ResponseList = "[\"Good\",\"Poor\"]", AssetTypeID = 60 } } } },
            Tasks = new[]
            {
                new DownloadTask { TaskID = 11, EntityID = 2001, TaskStatusID = 0, Priority = 2, DueDate = "2027-01-01", DueTime = "09:00", MappedEntityBuilding = new MappedEntityBuilding { EntityID = 2001, BuildingID = 301, Building = new DownloadBuilding { AddressLine1 = "Zeta Road, O'Neil House", City = "Northbridge" } } },
                new DownloadTask { TaskID = 12, EntityID = 2002, Priority = 1, DueDate = "2027-01-02", MappedEntityBuilding = new MappedEntityBuilding { EntityID = 2002, BuildingID = 302, Building = new DownloadBuilding { AddressLine1 = "Alpha Street" } } },
            },
        };

        [Fact]
        public void AssetAuditorDownloadAuditUploadAndDelete()
        {
            using var phone = new Phone(signIn: false);
            AssetAuditorSyncData.InsertDownloadedData(AuditDownload("Plan"));
            // The audit is started before the second download, which must keep the Started value
            // (checked below).
            BuildingData.UpdateStartAudit("2027-01-01 09:00", 1, 2001);
            AssetAuditorSyncData.InsertDownloadedData(AuditDownload("Plan B"));
            Assert.Equal("Plan B", BuildingData.GetAllSchematics.Single().EntitySchematicName);
            Assert.Equal("2027-01-01 09:00", BuildingData.GetTaskStartEnd(2001).Started);
            Assert.Equal("Zeta Road, O'Neil House", BuildingData.GetBuilding(301).AddressLine1);
            Assert.Equal(2001, Eldavel.Mobile.Shared.Data.LMV.BuildingData.GetEntityId(301));
            // Two tasks downloaded twice give four Create traces; the start of audit adds the one
            // Update trace on task 11.
            Assert.Equal(4, N("SELECT COUNT(*) FROM Task_Trace WHERE Action = 'Create'"));
            Assert.Equal(1, N("SELECT COUNT(*) FROM Task_Trace WHERE Action = 'Update' AND TaskID = 11"));

            var sync = new AssetAuditorSyncData();
            Assert.True(sync.HasIncompleteAudit());
            BuildingAssetsData.InsertNoAccessReason(new EntityNoAccess { EntityId = 2002, ReasonId = 1 });
            // A second no-access entry for the same entity replaces the first, so the later
            // comment is read back.
            BuildingAssetsData.InsertNoAccessReason(new EntityNoAccess { EntityId = 2002, ReasonId = 1, Comment = "Locked gate" });
            Assert.Equal("Locked gate", BuildingData.GetNoAccessReasonByEntityId(2002).Comment);
            var list = BuildingData.Buildings;
            // Buildings are listed by address, so Alpha comes before Zeta regardless of task
            // order.
            Assert.Equal(new[] { "Alpha Street", "Zeta Road, O'Neil House" }, list.Select(b => b.AddressLine1));
            Assert.Equal(("Yet to Start", false, true), (list[0].Health, list[0].Reserved, list[0].NoAccess));
            Assert.Equal(("Started", true, false), (list[1].Health, list[1].Reserved, list[1].Completed));

            BuildingData.UpdateTaskComments("2001", "All seen");
            BuildingData.UpdateTaskSignature("2001", "Sam", "c2ln");
            // Ending 2001's audit and marking 2002 as no access with status 3 both count as
            // completed, so every building shows Completed.
            BuildingData.UpdateEndAudit("2027-01-01 10:00", 2, 2001);
            BuildingData.UpdateTaskWithNoAccess("2027-01-01 11:00", 3, "No key", 2002);
            Assert.All(BuildingData.Buildings, b => Assert.True(b.Completed && b.Health == "Completed"));
            Assert.Equal(3, BuildingData.GetAuditStatus(2002));
            Assert.Equal(2, N("SELECT COUNT(*) FROM Task_Trace WHERE Action IN ('Complete', 'NoAccess')"));

            var tap = new Asset { Name = "Boiler1", BuildingID = 301, AssetTypeID = 60, AssetSpaceID = 5 };
            Assert.True(BuildingAssetsData.InsertMapEntityAndAsset(new MapEntity { BuildingID = 301, EntityType = "A" }, tap));
            // GetMaxAssetId picks up the asset just inserted, and its entity id comes from the
            // Map_Entity row created with it.
            int assetId = BuildingAssetsData.GetMaxAssetId, assetEntity = BuildingAssetsData.GetEntityIdByAssetId(assetId, 301);
            Assert.Equal((1, 1), (BuildingAssetsData.GetAssetCountByBuildingId(301), BuildingAssetsData.GetAssetTypeCount(301, 60, "Boiler")));
            Assert.Equal((1, 1), (BuildingAssetsData.AssetTypeSpinner().Count, BuildingAssetsData.AssetSpaceSpinner().Count));
            Assert.Single(BuildingAssetsData.GetAssetObservationData(assetId));
            BuildingAssetsData.SaveAssetResponseData(new Asset_ResponseAA { AssetID = assetId, ObservationID = 201, Response = "Good", RAGResult = "Green" });
            // Saving a second response for the same asset and observation replaces the first,
            // leaving only the later one.
            BuildingAssetsData.SaveAssetResponseData(new Asset_ResponseAA { AssetID = assetId, ObservationID = 201, Response = "Poor", RAGResult = "Red" });
            Assert.Equal("Poor", Assert.Single(BuildingAssetsData.GetResponseByAssetId(assetId)).Response);
            BuildingAssetsData.InsertNoAccessReason(new EntityNoAccess { EntityId = assetEntity, ReasonId = 1 });

            string buildingPhoto = Picture("b.jpg"), assetPhoto = Picture("a.jpg");
            // 'gone.jpg' has no file, giving the building a missed photo count of 1; a.jpg is
            // attached to the new asset's entity.
            Sql("INSERT INTO Entity_Photo (EntityID, ImageFileName) VALUES (2001, 'b.jpg'), (2001, 'gone.jpg'), (" + assetEntity + ", 'a.jpg')");
            Sql("INSERT INTO Entity_Note (EntityID, Note) VALUES (2001, 'Front door')");
            Sql("INSERT INTO Entity_Attachment (EntityID, AttachmentFileName) VALUES (2001, 'plan.pdf')");
            Assert.True(sync.HasPendingUploads());
            var item = (UploadAssetAuditorItem)sync.GetUploadItem(11);
            // Both tasks are finished, so both are upload items, while GetUploadItem picks out
            // task 11.
            Assert.Equal(2, sync.UploadItems.Count);
            Assert.Equal(("Sam", "All seen"), (item.SignedPerson, item.CompletionComment));
            Assert.False(string.IsNullOrEmpty(Assert.Single(item.Building.Photos).ImageContent));
            Assert.Equal((1, 1, 1), (item.Building.MissedPhotoCount, item.Building.Notes.Length, item.Building.Attachments.Length));
            var uploadAsset = Assert.Single(item.Building.Assets);
            Assert.Equal(("Poor", 1), (Assert.Single(uploadAsset.ObservationResponses).Response, uploadAsset.NoAccess.ReasonID));
            Assert.Single(uploadAsset.Photos);

            AssetAuditorSyncData.DeleteAssociatedFiles(item);
            // Deleting task 11's data also removes its building, asset, responses and all entity
            // rows; the only no-access row left is the one for building 2002.
            AssetAuditorSyncData.DeleteUploadItemData(item);
            Assert.False(File.Exists(buildingPhoto) || File.Exists(assetPhoto));
            Assert.Equal(new[] { 12 }, AssetAuditorSyncData.GetTaskIds());
            Assert.Null(BuildingData.GetBuilding(301));
            foreach (string table in new[] { "Entity_Photo", "Entity_Note", "Entity_Attachment", "Asset", "Asset_Response" })
                Assert.Equal(0, N("SELECT COUNT(*) FROM " + table));
            Assert.Equal(1, N("SELECT COUNT(*) FROM Entity_NoAccess"));

            var shower = new Asset { Name = "Boiler2", BuildingID = 302, AssetTypeID = 60 };
            BuildingAssetsData.InsertMapEntityAndAsset(new MapEntity { BuildingID = 302, EntityType = "A" }, shower);
            // Deleting by asset id removes the asset and the Map_Entity row created for it.
            Assert.True(BuildingAssetsData.DeleteMapEntityAndAsset(BuildingAssetsData.GetMaxAssetId));
            Assert.Equal(0, N("SELECT COUNT(*) FROM Asset") + N("SELECT COUNT(*) FROM Map_Entity WHERE AssetID != 0"));
        }

        [Fact]
        public void LimsDownloadUploadDeleteAndOrganisationChoice()
        {
            using var phone = new Phone(signIn: false);
            // The user's own organisation (10) is the one expected to fill the unselected side of
            // the organisation choice below.
            AppSettings.LocalUser = new LocalUser { OrgID = 10 };
            LIMSSyncData.InsertDownloadedData(new Lims.LIMSDownloadData
            {
                Orgs = new[] { new Lims.Org { OrgId = 1, CompanyName = "Client's Co", IsClient = true }, new Lims.Org { OrgId = 2, CompanyName = "Lab" } },
                Sites = new[] { new Lims.Site { SiteId = 20, SiteName = "Campus", OrgId = 1 } },
                Buildings = new[] { new Lims.Building { BuildingId = 30, BuildingName = "Main", SiteId = 20, OrgId = 1 }, new Lims.Building { BuildingId = 31, BuildingName = "Annex", OrgId = 1 } },
                Assets = new[] { new Lims.Asset { AssetId = 70, AssetName = "Tap", BuildingId = 30 }, new Lims.Asset { AssetId = 71, AssetName = "Shower", BuildingId = 31 }, new Lims.Asset { AssetId = 72, AssetName = "Tank", BuildingId = 31 } },
                AssetTypes = new[] { new Lims.AssetType { AssetTypeId = 60, AssetTypeName = "Outlet" } },
                AnalysisTypes = new[] { new Lims.AnalysisType { AnalysisTypeId = 80, AnalysisTypeName = "Legionella" } },
                SysMatrixTypes = new[] { new Lims.SysMatrixType { MatrixTypeId = 1, MatrixType = "Water" } },
            });
            Assert.Equal("Client's Co", DataService.ExecuteScalar<string>("SELECT CompanyName FROM Org WHERE OrgID = 1"));
            // The counts are non-negative, so a product of 1 means each of the three tables holds
            // exactly one row.
            Assert.Equal(1, N("SELECT COUNT(*) FROM AssetType") * N("SELECT COUNT(*) FROM AnalysisType") * N("SELECT COUNT(*) FROM sys_MatrixType"));
            // Map rows place asset 70 under site 20 and building 30, and assets 71 and 72 under
            // building 31, which has no site; sample 4's asset 99 has no mapping at all.
            Sql("INSERT INTO Map_Entity (SiteID, BuildingID, AssetID, EntityType) VALUES (20, 30, 70, 'S'), (0, 31, 71, 'B'), (0, 31, 72, 'A')");
            Sql("INSERT INTO Asset_Sample (SampleID, AssetID, AnalysisTypeID) VALUES (1, 70, 80), (2, 71, 80), (3, 72, 80), (4, 99, 80)");

            var sync = new LIMSSyncData();
            Assert.True(sync.HasPendingUploads() && sync.HasIncompleteAudit());
            // The whole LIMS upload is a single payload, so the id passed here is not used to pick
            // a task.
            var payload = (Lims.LIMSUploadData)sync.GetUploadItem(0);
            var site = Assert.Single(payload.Sites);
            // Sample 1 is nested site, building, asset, sample because its asset maps under a
            // site.
            Assert.Equal(1, Assert.Single(Assert.Single(Assert.Single(site.Buildings).Assets).Samples).SampleId);
            var annex = Assert.Single(payload.Buildings);
            Assert.Equal(new[] { 71, 72 }, annex.Assets.Select(a => a.AssetId));
            // Asset 72 has an 'A' mapping, so its sample is also listed among the top-level
            // assets.
            Assert.Equal(3, Assert.Single(Assert.Single(payload.Assets).Samples).SampleId);
            // Sample 4 has no mapped asset and is listed on its own.
            Assert.Equal(4, Assert.Single(payload.Samples).SampleId);

            LIMSSyncData.DeleteUploadItemData(payload);
            foreach (string table in new[] { "Asset_Sample", "Asset", "Building", "Site", "Map_Entity" })
                Assert.Equal(0, N("SELECT COUNT(*) FROM " + table));
            Assert.False(sync.HasPendingUploads());
            Assert.Empty(sync.UploadItems);

            // An empty download reports that it has no data.
            Assert.False(new Lims.LIMSDownloadData().HasData());
            Assert.True(LIMSUtil.IsClientLogged);
            Assert.False(LIMSUtil.IsOrgSelected);
            // Choosing a client organisation makes it the client while the user's organisation
            // (10) becomes the lab; choosing the non-client organisation 2 swaps the roles.
            LIMSUtil.UpdateSelectedClient(1);
            Assert.Equal((1, 1, 10), (LIMSUtil.SelectedOrg, LIMSUtil.SelectedClientOrg, LIMSUtil.SelectedLabOrg));
            LIMSUtil.UpdateSelectedClient(2);
            Assert.Equal((2, 10, 2), (LIMSUtil.SelectedOrg, LIMSUtil.SelectedClientOrg, LIMSUtil.SelectedLabOrg));
            // Only the latest choice stays flagged as selected.
            Assert.Equal(1, LIMSUtil.Orgs.Count(o => o.IsSelected == 1));
        }
    }
}
