namespace Eldavel.Mobile.Models.AssetAuditor
{
    /// <summary>
    /// LongLat holds "lat,long" once a position has been taken on site.
    /// </summary>
    [Table("Building")]
    public class Building
    {
        [PrimaryKey]
        public int BuildingID { get; set; }
        public string BuildingName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public string LongLat { get; set; }
        public int SiteID { get; set; }
        public int EntitySchematicID { get; set; }
    }
}
