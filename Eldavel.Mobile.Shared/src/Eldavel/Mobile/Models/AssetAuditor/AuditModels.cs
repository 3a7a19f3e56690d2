/*
 * Entity shapes for the asset auditor: Asset_ResponseAA maps the Asset_Response table through its
 * Table attribute and adds no members of its own, while Observations and BuildingList are plain
 * property bags with no Table attribute.
 */
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Models.AssetAuditor
{
    /// <summary>
    /// The asset auditor's view of an Asset_Response row, keyed by asset and observation.
    /// </summary>
    [Table("Asset_Response")]
    public class Asset_ResponseAA : Asset_Response
    {
    }

    public class Observations
    {
        public int AssetTypeID { get; set; }
        public int ObservationID { get; set; }
        public string AssetObservation { get; set; }
        public string ResponseJson { get; set; }
        public string RAGResult { get; set; }
    }

    /// <summary>
    /// DueDate and DueTime are kept as strings, so sorting or comparing them follows their text,
    /// not a date value.
    /// </summary>
    public class BuildingList
    {
        public int BuildingID { get; set; }
        public int EntityID { get; set; }
        public int TaskID { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public string DueDate { get; set; }
        public string DueTime { get; set; }
        public string Health { get; set; }
        public bool Reserved { get; set; }
        public bool Completed { get; set; }
        public bool NoAccess { get; set; }
    }
}
