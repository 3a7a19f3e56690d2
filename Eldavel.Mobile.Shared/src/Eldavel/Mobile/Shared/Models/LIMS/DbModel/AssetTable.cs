/*
 * Row shape for the Asset table, with the same seven properties as the sync model Asset. AssetId
 * is a primary key with no AutoIncrement mark, unlike AreaTable.AreaId.
 */
using System;
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Shared.Models.LIMS.DbModel
{
    [Table("Asset")]
    public class AssetTable
    {
        protected const string TABLENAME = "Asset";

        [PrimaryKey]
        public int AssetId { get; set; }

        public String AssetName { get; set; }

        public int BuildingId { get; set; }

        public int AssetTypeId { get; set; }

        public string AreaName { get; set; }
        public string SpaceName { get; set; }
        public int OrgId { get; set; }
    }
}
