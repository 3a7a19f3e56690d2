/*
 * Row shape for the Map_Entity table, tying a site, building and asset id to an EntityType string
 * under an auto-incremented EntityId.
 */
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Shared.Models.LIMS.DbModel
{

    [Table("Map_Entity")]
    public class MapEntity
    {
        const string TABLENAME = "Map_Entity";

        [PrimaryKey]
        [AutoIncrement]
        public int EntityId { get; set; }

        public int SiteId { get; set; }

        public int BuildingId { get; set; }

        public int AssetId { get; set; }

        public string EntityType { get; set; }

    }

}
