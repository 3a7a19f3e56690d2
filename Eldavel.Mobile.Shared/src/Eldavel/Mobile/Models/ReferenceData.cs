namespace Eldavel.Mobile.Models
{
    /// <summary>
    /// Rows of the downloaded reference tables (Sys_NoAccessReasons, Entity_Schematic,
    /// Asset_Space, Asset_Type, Asset_Observation).
    /// </summary>
    public class NoAccessReason
    {
        public int ReasonID { get; set; }
        public string ReasonDescription { get; set; }
    }

    public class EntitySchematic
    {
        public int EntitySchematicID { get; set; }
        public string EntitySchematicName { get; set; }
        public int OrgID { get; set; }
    }

    public class AssetSpace
    {
        public int AssetSpaceID { get; set; }
        public string AssetSpaceName { get; set; }
        public int OrgID { get; set; }
        public int AssetAreaID { get; set; }
    }

    public class AssetType
    {
        public int AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }
        public int OrgID { get; set; }
        public string AssetCategoryName { get; set; }
        public int AssetCategoryID { get; set; }
    }

    /// <summary>
    /// A question for an asset type; ResponseList is the JSON of its ResponseItem.
    /// </summary>
    public class AssetObservation
    {
        public int ObservationID { get; set; }
        public string Observation { get; set; }
        public string ResponseList { get; set; }
        public int AssetTypeID { get; set; }
        public int OrgID { get; set; }
    }
}
