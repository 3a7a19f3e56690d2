using System;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Shared.Data.SharedLmvTM
{
    /// <summary>
    /// Assets of the task manager and monitoring visits, their barcode requests and the position
    /// of their building.
    /// </summary>
    public static class AssetsData
    {
        /// <summary>
        /// Each asset with the names of its building, type, space and area; OrgID is that of its
        /// tasks.
        /// </summary>
        const string ASSETRECORDS = "SELECT a.AssetID, a.Name AS AssetName, a.Barcode, b.BuildingName AS Building, t.AssetTypeName AS AssetType, " +
                                    "s.AssetSpaceName AS Space, r.AssetAreaName AS Area, " +
                                    "(SELECT k.OrgID FROM Task k JOIN Map_Entity me ON me.EntityID = k.EntityID WHERE me.AssetID = a.AssetID LIMIT 1) AS OrgID " +
                                    "FROM Asset a LEFT JOIN Building b ON b.BuildingID = a.BuildingID " +
                                    "LEFT JOIN Asset_Type t ON t.AssetTypeID = a.AssetTypeID " +
                                    "LEFT JOIN Asset_Space s ON s.AssetSpaceID = a.AssetSpaceID " +
                                    "LEFT JOIN Asset_Area r ON r.AssetAreaID = a.AssetAreaID";

        public static List<AssetRecord> AssetDetailList => DataQuery.Query<AssetRecord>(ASSETRECORDS);

        /// <summary>
        /// Null when there is no such asset.
        /// </summary>
        public static AssetRecord GetAssetDetailById(int assetId)
        {
            return DataQuery.Query<AssetRecord>(ASSETRECORDS + " WHERE a.AssetID = ?", assetId).FirstOrDefault();
        }

        public static List<AssetRecord> GetAssetDetailByBarcode(string barcode, int orgId)
        {
            return DataQuery.Query<AssetRecord>("SELECT * FROM (" + ASSETRECORDS + ") WHERE Barcode = ? AND OrgID = ?", barcode, orgId);
        }

        /// <summary>
        /// Null when there is no such asset.
        /// </summary>
        public static Asset GetAssetByID(int assetId)
        {
            try
            {
                return BuildingAssetsData.GetAsset(assetId);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public static void UpdateAsset(Asset asset)
        {
            BuildingAssetsData.UpdateAsset(asset);
        }

        /// <summary>
        /// 0 when the asset has no entity.
        /// </summary>
        public static int GetEntityIdByAssetId(int assetId)
        {
            return BuildingAssetsData.GetEntityIdByAssetId(assetId);
        }

        /// <summary>
        /// True when the asset's building has no position yet.
        /// </summary>
        public static bool CheckLatLangForBuilding(int assetId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Asset a JOIN Building b ON b.BuildingID = a.BuildingID WHERE a.AssetID = ? AND TRIM(IFNULL(b.LongLat, ''), ' ,') = ''", assetId) > 0;
        }

        /// <summary>
        /// Stores the position ("lat,long") on the asset's building.
        /// </summary>
        public static void UpdateLongLatForBuilding(string latLong, int assetId)
        {
            DataQuery.Execute("UPDATE Building SET LongLat = ? WHERE BuildingID = (SELECT BuildingID FROM Asset WHERE AssetID = ?)", latLong, assetId);
        }

        public static bool CheckAssetBarcodeExist(string barcode, int buildingId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Asset WHERE Barcode = ? AND BuildingID = ?", barcode, buildingId) > 0;
        }

        /// <summary>
        /// Null when no request is waiting for the asset.
        /// </summary>
        public static List<AssetRequest> AssetRequestList(int assetId)
        {
            var requests = DataQuery.Query<AssetRequest>("SELECT * FROM Asset_Request WHERE AssetID = ?", assetId);
            return requests.Count == 0 ? null : requests;
        }

        public static AssetRequest AssetRequestByAssetId(int assetId)
        {
            return AssetRequestList(assetId)?.FirstOrDefault();
        }
    }
}
