/*
 * Shapes of the asset auditor's download, nested as the JSON arrives: reference arrays at the top,
 * each asset type carrying its observations, and each task carrying its entity-to-building mapping
 * with the building's address and position.
 */
namespace Eldavel.Mobile.Models.Sync
{
    /// <summary>
    /// The asset auditor's download: reference lists and the tasks with their buildings.
    /// </summary>
    public class DownloadAssetAuditorItems
    {
        public EntitySchematic[] EntitySchematic { get; set; }
        public NoAccessReason[] NoAccessReason { get; set; }
        public AssetSpace[] AssetSpace { get; set; }
        public DownloadAssetType[] AssetType { get; set; }
        public DownloadTask[] Tasks { get; set; }
    }

    public class DownloadAssetType
    {
        public int AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }
        public AssetObservation[] Observations { get; set; }
    }

    public class DownloadTask
    {
        public int TaskID { get; set; }
        public int EntityID { get; set; }
        /// <summary>
        /// TaskStatusID and Priority are nullable here, unlike in TaskReport, so a task that
        /// arrives without them reads as null rather than 0.
        /// </summary>
        public int? TaskStatusID { get; set; }
        public int? Priority { get; set; }
        public string DueDate { get; set; }
        public string DueTime { get; set; }
        public MappedEntityBuilding MappedEntityBuilding { get; set; }
    }

    public class MappedEntityBuilding
    {
        public int EntityID { get; set; }
        public int BuildingID { get; set; }
        public DownloadBuilding Building { get; set; }
    }

    public class DownloadBuilding
    {
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        /// <summary>
        /// PostCode differs in case from Postcode in Building and BuildingList, so any by-name copy
        /// between them must allow for that.
        /// </summary>
        public string PostCode { get; set; }
        public string LongLat { get; set; }
    }
}
