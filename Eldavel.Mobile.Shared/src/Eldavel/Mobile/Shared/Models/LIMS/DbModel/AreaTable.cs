/*
 * Row shape for the AssetArea table. AreaId is marked as an auto-incremented primary key, and the
 * other columns hold an area's name and space name plus building, asset and org ids.
 */
using System;
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Shared.Models.LIMS.DbModel
{
    [Table("AssetArea")]
    public class AreaTable
    {
        protected const string TABLENAME = "AssetArea";

        [AutoIncrement]
        [PrimaryKey]
        public int AreaId { get; set; }

        public String AreaName { get; set; }

        public int BuildingId { get; set; }
        public int AssetId { get; set; }
        public int OrgId { get; set; }
        public string SpaceName { get; set; }
    }
}
