/*
 * Data shapes of a monitoring-visit download. The root holds one array for each kind of record.
 * Each task nests its asset, that asset's building and the building's site, so one task carries
 * the whole chain down to the site. The flat reference arrays (task observations, attribute
 * values, areas, samples and lookups) point back at tasks, assets, buildings and organisations by
 * id rather than by nesting.
 */
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Shared.Models.LMV
{
    /// <summary>
    /// A monitoring-visit (and task manager) download: new tasks with their asset, building and
    /// site, the reference lists, and RemoveTasks, the held task ids the server no longer assigns.
    /// </summary>
    public class DownloadLvmItems
    {
        /// <summary>
        /// Each task carries its own asset chain through MappedAssetEntity, so an asset, building
        /// or site used by several tasks may arrive once per task.
        /// </summary>
        public DownloadLvmTask[] Tasks { get; set; }
        /// <summary>
        /// Join rows from a task (TaskID) to an observation (ObservationID); TaskObsID is the id
        /// that saved task-manager answers are keyed by.
        /// </summary>
        public MapTaskObservation[] MapTaskObservations { get; set; }
        public AssetAttributeValue[] AssetAttributeValues { get; set; }
        public AssetObservation[] AssetObservation { get; set; }
        public OrgLookup[] OrgLookups { get; set; }
        public SysDocumentType[] SysDocumentType { get; set; }
        public EntitySchematic[] EntitySchematic { get; set; }
        public NoAccessReason[] NoAccessReason { get; set; }
        public AssetSpace[] AssetSpace { get; set; }
        public AssetSample[] AssetSample { get; set; }
        public AssetType[] AssetType { get; set; }
        public AssetArea[] AssetArea { get; set; }
        public SysMatrixType[] SysMatrixTypes { get; set; }
        /// <summary>
        /// Bare task ids, not task objects.
        /// </summary>
        public int[] RemoveTasks { get; set; }
    }

    /// <summary>
    /// TaskTitle is stored as the task's TaskPlanTitle.
    /// </summary>
    public class DownloadLvmTask
    {
        public int TaskID { get; set; }
        public int OrgID { get; set; }
        public int EntityID { get; set; }
        /// <summary>
        /// Status and priority are nullable, so a task may come without either.
        /// </summary>
        public int? TaskStatusID { get; set; }
        public int? Priority { get; set; }
        /// <summary>
        /// Due date and due time arrive as two separate strings, not a DateTime, so any parsing or
        /// combining happens where they are read.
        /// </summary>
        public string DueDate { get; set; }
        public string DueTime { get; set; }
        public string TaskTitle { get; set; }
        public string TaskDescription { get; set; }
        /// <summary>
        /// Carries the asset the task is done on, with the asset's building and site nested below
        /// it.
        /// </summary>
        public MappedAssetEntity MappedAssetEntity { get; set; }
    }

    public class MappedAssetEntity
    {
        public int EntityID { get; set; }
        public int AssetID { get; set; }
        public DownloadLvmAsset Asset { get; set; }
    }

    /// <summary>
    /// AssetName is stored as the asset's Name.
    /// </summary>
    public class DownloadLvmAsset
    {
        public int? AssetID { get; set; }
        public string AssetName { get; set; }
        public string Barcode { get; set; }
        public int BuildingID { get; set; }
        public int? AssetTypeID { get; set; }
        public int? AssetSpaceID { get; set; }
        public int? AssetAreaID { get; set; }
        public string Description { get; set; }
        public string FurtherComments { get; set; }
        public DownloadLvmBuilding Building { get; set; }
    }

    /// <summary>
    /// BuildingEntityID is the building's own Map_Entity id.
    /// </summary>
    public class DownloadLvmBuilding
    {
        public int BuildingID { get; set; }
        public int BuildingEntityID { get; set; }
        public string BuildingName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        /// <summary>
        /// Longitude and latitude come as a single string and are not parsed here.
        /// </summary>
        public string LongLat { get; set; }
        public DownloadLvmSite Site { get; set; }
    }

    public class DownloadLvmSite
    {
        public int SiteID { get; set; }
        public string SiteName { get; set; }
    }

    public class MapTaskObservation
    {
        public int TaskObsID { get; set; }
        public int TaskID { get; set; }
        public int ObservationID { get; set; }
    }

    /// <summary>
    /// AssetAttributeID is stored as AttributeID.
    /// </summary>
    public class AssetAttributeValue
    {
        public int AttributeValueID { get; set; }
        public int AssetAttributeID { get; set; }
        public string AttributeName { get; set; }
        public int AssetID { get; set; }
    }

    public class OrgLookup
    {
        public int OrgID { get; set; }
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

    public class AssetArea
    {
        /// <summary>
        /// An area belongs to one building and one organisation by id; assets point at it through
        /// their AssetAreaID.
        /// </summary>
        public int AssetAreaID { get; set; }
        public string AssetAreaName { get; set; }
        public int BuildingID { get; set; }
        public int OrgID { get; set; }
    }

    /// <summary>
    /// A sample result already held by the server for an asset.
    /// </summary>
    public class AssetSample
    {
        public int SampleID { get; set; }
        public int AnalysisTypeID { get; set; }
        public int AssetID { get; set; }
        public int SampleResultID { get; set; }
        /// <summary>
        /// Sample and result dates stay strings, as sent.
        /// </summary>
        public string DateOfSample { get; set; }
        public string DateOfResult { get; set; }
    }
}
