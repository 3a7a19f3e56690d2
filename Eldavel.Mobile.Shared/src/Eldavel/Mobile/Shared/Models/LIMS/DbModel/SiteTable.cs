/*
 * Row shape for the Site table, matching the sync model Site field for field, keyed by SiteId.
 */
using System;
using Eldavel.Mobile.Shared.Data.Base;

namespace Eldavel.Mobile.Shared.Models.LIMS.DbModel
{
    [Table("Site")]
    public class SiteTable
    {
        protected const string TABLENAME = "Site";

        [PrimaryKey]
        public int SiteId { get; set; }

        public String SiteName { get; set; }

        public int OrgId { get; set; }
    }
}
