/*
 * Static data-access helpers for the building and asset screens of the audit. They read buildings,
 * assets and sorted lookup lists, create and delete assets together with their Map_Entity rows,
 * and keep one no-access record per entity and one response per asset and observation. They do
 * this by looking up an existing row and then updating or inserting. Several readers catch
 * exceptions and return an empty list or 0. DeleteMapEntityAndAsset opens its own connection and
 * transaction, while every other method goes through DataService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.AssetAuditor;
using Eldavel.Mobile.Models.Report;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Data
{
    public static class BuildingAssetsData
    {
        /// <summary>
        /// Any exception yields an empty list. A null buildingId produces the comparison BuildingId
        /// = ''.
        /// </summary>
        public static List<Building> GetBuildingAssets(string buildingId)
        {
            try
            {
                var query = "SELECT * FROM Building WHERE BuildingId = '" + buildingId?.OverrideSingleQuote() + "'";

                return DataService.ExecuteQuery<Building>(query);
            }
            catch (Exception)
            {
                return new List<Building>();
            }
        }

        /// <summary>
        /// Acts as an upsert keyed by EntityId. When a row exists, its NoAccessId is copied onto
        /// the incoming object so ExecuteUpdate targets that row rather than adding a second one.
        /// </summary>
        public static void InsertNoAccessReason(EntityNoAccess noAccess)
        {
            //Getting No Access by EntityId
            var noAccessExist = GetNoAccessByEntityId(noAccess.EntityId);

            if (noAccessExist is null)
                DataService.ExecuteInsert(noAccess);
            else
            {
                //Setting NoAccessId for update
                noAccess.NoAccessId = noAccessExist.NoAccessId;
                DataService.ExecuteUpdate(noAccess);
            }
        }

        /// <summary>
        /// Returns the first matching row, or null when there is none or the query returns null.
        /// </summary>
        public static EntityNoAccess GetNoAccessByEntityId(int entityId)
        {
            var query = $"SELECT * FROM Entity_NoAccess WHERE EntityID = '{entityId}'";

            var noAccessList = DataService.ExecuteQuery<EntityNoAccess>(query);

            return noAccessList?.FirstOrDefault();
        }

        /// <summary>
        /// Sorted by name for a picker list; an empty list is returned on any exception.
        /// </summary>
        public static List<AssetType> AssetTypeSpinner()
        {
            try
            {
                var query = "SELECT * FROM Asset_Type ORDER BY AssetTypeName ";

                return DataService.ExecuteQuery<AssetType>(query);
            }
            catch (Exception)
            {
                return new List<AssetType>();
            }
        }

        /// <summary>
        /// Sorted by name for a picker list; an empty list is returned on any exception.
        /// </summary>
        public static List<AssetSpace> AssetSpaceSpinner()
        {
            try
            {
                var query = "SELECT * FROM Asset_Space ORDER BY AssetSpaceName ";

                return DataService.ExecuteQuery<AssetSpace>(query);
            }
            catch (Exception)
            {
                return new List<AssetSpace>();
            }
        }

        /// <summary>
        /// Joining Asset_Type lets the result carry the type columns along with the asset. Failures
        /// yield an empty list.
        /// </summary>
        public static List<Asset> GetAssetDetailByAssetId(int assetId)
        {
            try
            {
                var query = $"SELECT * FROM Asset A JOIN Asset_Type B ON A.AssetTypeID = B.AssetTypeID WHERE AssetID = '{assetId}'";

                return DataService.ExecuteQuery<Asset>(query);
            }
            catch (Exception)
            {
                return new List<Asset>();
            }
        }

        /// <summary>
        /// Returns null both when no row is found and when the returned asset has AssetID 0.
        /// </summary>
        public static Asset GetAsset(int assetID)
        {
            var asset = DataService.ReadByPrimaryId<Asset>(assetID);

            if (asset == null) return null;
            if (asset.AssetID == 0) return null;

            return asset;
        }

        public static void UpdateAsset(Asset asset)
        {
            DataService.ExecuteUpdate(asset);
        }

        public static List<Asset> GetAssetListBasedOnBuildingId(string buildingId)
        {
            var query = $"SELECT * FROM Asset WHERE BuildingID = '{buildingId?.OverrideSingleQuote()}'";

            return DataService.ExecuteQuery<Asset>(query);
        }

        /// <summary>
        /// IFNULL makes this 0 when Asset is empty. Being a property, it runs the query again on
        /// every read.
        /// </summary>
        public static int GetMaxAssetId => DataService.ExecuteScalar<int>("SELECT IFNULL(MAX(AssetID), 0) AS AssetID FROM Asset");

        /// <summary>
        /// Reads the numeric suffix after the type name in each asset's Name and returns the
        /// highest, or 0 when there is none. Example: type "Boiler" (length 6) with names "Boiler1"
        /// and "Boiler3" gives SUBSTR from position 7, producing 1 and 3, so the result is 3.
        /// </summary>
        public static int GetAssetTypeCount(int buildingID, int assetTypeID, string assetTypeName)
        {
            return DataService.ExecuteScalar<int>(
                "SELECT IFNULL(MAX(CAST(SUBSTR(Name, LENGTH(at.AssetTypeName) + 1) AS INT)), 0) " +
                " FROM Asset a LEFT JOIN Asset_Type at ON at.AssetTypeID = a.AssetTypeID " +
                $"WHERE BuildingId = {buildingID} AND a.AssetTypeId = {assetTypeID}");
        }
        
        /// <summary>
        /// The new asset's ID is taken as the highest AssetID after the insert, so this depends on
        /// the inserted row having the largest ID. On any exception both objects are deleted and
        /// false is returned.
        /// </summary>
        public static bool InsertMapEntityAndAsset(MapEntity mapEntity, Asset asset)
        {
            try
            {
                DataService.ExecuteInsert(asset);
                var assetId = GetMaxAssetId;
                mapEntity.AssetID = assetId;
                DataService.ExecuteInsert(mapEntity);

                return true;
            }
            catch (Exception)
            {
                DataService.ExecuteDelete(mapEntity);
                DataService.ExecuteDelete(asset);
                return false;
            }
        }

        /// <summary>
        /// This overload also matches on BuildingID, unlike the single-argument version below.
        /// </summary>
        public static int GetEntityIdByAssetId(int assetId, int buildingId)
        {
            return DataService.ExecuteScalar<int>(
                $"SELECT EntityID FROM Map_Entity WHERE AssetId = '{assetId}' AND BuildingID = '{buildingId}'");
        }

        /// <summary>
        /// Rows with AssetID 0 are excluded, so only asset mappings are counted, not the building
        /// mapping.
        /// </summary>
        public static int GetAssetCountByBuildingId(int buildingId)
        {
            return DataService.ExecuteScalar<int>(
                $"SELECT COUNT(*) FROM Map_Entity WHERE BuildingId = '{buildingId}' AND AssetID != 0");
        }


        /// <summary>
        /// Returns a row count; a value above 0 means the entity has a no-access record.
        /// </summary>
        public static int CheckNoAccessAsset(int entityId)
        {
            return DataService.ExecuteScalar<int>(
               $"SELECT COUNT(*) FROM Entity_NoAccess WHERE EntityID = '{entityId}'");
        }

        /// <summary>
        /// Resolves the asset's entity through Map_Entity, then removes every no-access row for
        /// that entity.
        /// </summary>
        public static void DeleteNoAccessAsset(int assetId, int buildingId)
        {
            var entityId = GetEntityIdByAssetId(assetId, buildingId);

            var query = $"DELETE FROM Entity_NoAccess WHERE EntityID = '{entityId}'";

            DataService.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Returns 0 if the lookup throws.
        /// </summary>
        public static int GetEntityIdByAssetId(int assetID)
        {
            try
            {
                return DataService.ExecuteScalar<int>(
                    $"SELECT EntityID FROM Map_Entity WHERE AssetID = {assetID};");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static List<Asset_ResponseAA> GetResponseByAssetId(int assetID)
        {
            var query = $"SELECT * FROM Asset_Response WHERE AssetID = {assetID}";

            var responseList = DataService.ExecuteQuery<Asset_ResponseAA>(query);

            return responseList;
        }

        /// <summary>
        /// The WHERE on AssetID keeps only observations of this asset's type. Returns null rather
        /// than an empty list when nothing matches.
        /// </summary>
        public static List<AssetObservation> GetAssetObservationData(int assetID)
        {
            var query = $"SELECT * FROM Asset_Observation ao LEFT JOIN Asset a ON ao.AssetTypeID = a.AssetTypeID WHERE AssetID = {assetID}";

            var aAssetObservation = DataService.ExecuteQuery<AssetObservation>(query);

            if (aAssetObservation?.Count == 0)
                return null;

            return aAssetObservation;
        }

        /// <summary>
        /// Upsert keyed by AssetID and ObservationID; a lookup result of 0 means no existing
        /// response, so a new row is inserted.
        /// </summary>
        public static void SaveAssetResponseData(Asset_ResponseAA response)
        {
            var responseId = CheckAssetResponseAvailable(response.AssetID, response.ObservationID);

            if (responseId == 0)
                DataService.ExecuteInsert(response);
            else
            {
                response.ResponseID = responseId;
                DataService.ExecuteUpdate(response);
            }
        }

        /// <summary>
        /// Deletes only when a matching response exists, after copying its ResponseID onto the
        /// object so the delete targets that row.
        /// </summary>
        public static void DeleteAssetResponseData(Asset_ResponseAA response)
        {
            var responseId = CheckAssetResponseAvailable(response.AssetID, response.ObservationID);

            if (responseId != 0)
            {
                response.ResponseID = responseId;
                DataService.ExecuteDelete(response);
            }
        }

        /// <summary>
        /// Returns 0 if the lookup throws; both callers treat 0 as "no existing response".
        /// </summary>
        public static int CheckAssetResponseAvailable(int assetID, int observationID)
        {
            try
            {
                return DataService.ExecuteScalar<int>(
                    $"SELECT ResponseID FROM Asset_Response WHERE ObservationID = {observationID} AND AssetID = {assetID};");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The inner join lists only observations that already have a response for this asset.
        /// </summary>
        public static List<Observations> GetListOfObservations(int assetId)
        {
            string cmdString = "SELECT ao.AssetTypeID, Observation AS AssetObservation, ao.ObservationID, " +
                               " Response AS ResponseJson, RAGResult" +
                               " FROM Asset_Observation ao" +
                               " JOIN Asset_Response ar " +
                               " ON ao.ObservationID = ar.ObservationID" +
                               $" WHERE AssetID = {assetId}";

            return DataService.ExecuteQuery<Observations>(cmdString);
        }

        /// <summary>
        /// Removes the asset's first Map_Entity row, that entity's Entity_Photo rows and the Asset
        /// row in one transaction, returning true after the commit. Returns false with nothing
        /// committed when no mapping exists, and rolls back and returns false on any exception.
        /// </summary>
        public static bool DeleteMapEntityAndAsset(int assetId)
        {
            using (var dbContext = new SQLiteConnection(AppSettings.DbPath, true))
            {
                try
                {
                    dbContext.BeginTransaction();

                    var mapEntities = dbContext.Query<MapEntity>($"SELECT * FROM Map_Entity WHERE AssetId = {assetId}");
                    if (mapEntities != null && mapEntities.Count > 0)
                    {
                        var entityId = mapEntities.Select(x => x.EntityID).FirstOrDefault();

                        dbContext.Delete<MapEntity>(entityId);

                        var EntityPhotos = dbContext.Query<EntityPhoto>($"SELECT * FROM Entity_Photo WHERE EntityId = {entityId}");

                        if (EntityPhotos != null)
                        {
                            foreach (var photo in EntityPhotos)
                            {
                                dbContext.Delete<EntityPhoto>(photo.PhotoID);
                            }
                        }

                        dbContext.Delete<Asset>(assetId);
                        dbContext.Commit();
                        return true;
                    }
                    else
                        return false;

                }
                catch (Exception)
                {
                    dbContext.Rollback();
                    return false;
                }
            }
        }
    }
}
