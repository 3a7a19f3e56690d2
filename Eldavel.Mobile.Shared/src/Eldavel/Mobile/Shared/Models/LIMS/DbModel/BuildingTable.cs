/*
 * Row shape for the Building table: the four fields of the sync model Building plus Address, keyed
 * by BuildingId without auto-increment.
 */
using System;
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Shared.Models.LIMS.DbModel
{
    [Table("Building")]
    public class BuildingTable
    {
        protected const string TABLENAME = "Building";


        [PrimaryKey]
        public int BuildingId { get; set; }

        public String BuildingName { get; set; }

        public string Address { get; set; }

        public int SiteId { get; set; }
        public int OrgId { get; set; }
    }
}
