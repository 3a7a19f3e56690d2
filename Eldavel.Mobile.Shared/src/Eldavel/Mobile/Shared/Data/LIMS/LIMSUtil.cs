/*
 * Tracks the organisation the user has chosen through an IsSelected flag on the Org table, and
 * derives the client and lab org ids from it, falling back to the local user's org. Every property
 * queries the database afresh on each read.
 */
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Models.LIMS;
using Eldavel.Mobile.Shared.Models.LIMS.DbModel;
using System.Collections.Generic;
using System.Linq;

namespace Eldavel.Mobile.Shared.Data.LIMS
{
    public static class LIMSUtil
    {
        public static bool IsClientLogged => DataService.ExecuteScalar<int>("SELECT COUNT(OrgId) FROM Org WHERE IsClient = 1") > 0;

        /// <summary>
        /// The flag is cleared first so at most one org stays selected; if orgId matches no row,
        /// none is selected afterward.
        /// </summary>
        public static void UpdateSelectedClient(int orgId)
        {
            DataService.ExecuteNonQuery("UPDATE Org SET IsSelected = 0 WHERE IsSelected = 1");
            DataService.ExecuteNonQuery($"UPDATE Org SET IsSelected = 1 WHERE OrgId = {orgId}");
        }

        public static bool IsOrgSelected => DataService.ExecuteScalar<int>("SELECT COUNT(OrgId) FROM Org WHERE IsSelected = 1") > 0;

        public static int SelectedOrg => DataService.ExecuteScalar<int>("SELECT OrgId FROM Org WHERE IsSelected = 1");

        /// <summary>
        /// A selected client org gives its own id; otherwise, including when nothing is selected,
        /// the local user's OrgID is used. For example, selected org 8 with IsClient 1 gives 8, and
        /// with IsClient 0 gives the user's org.
        /// </summary>
        public static int SelectedClientOrg => Organisation?.IsClient == 1 ? SelectedOrg : AppSettings.LocalUser.OrgID;

        /// <summary>
        /// Mirrors SelectedClientOrg: a selected org with IsClient 0 gives its id, anything else
        /// gives the local user's OrgID.
        /// </summary>
        public static int SelectedLabOrg => Organisation?.IsClient == 0 ? SelectedOrg : AppSettings.LocalUser.OrgID;

        public static List<Organisation> Orgs => DataService.ExecuteQuery<Organisation>("SELECT OrgId, CompanyName, IsSelected FROM Org") ?? new List<Organisation>();

        public static Organisation Organisation => DataService.ExecuteQuery<Organisation>("SELECT OrgId, IsClient FROM Org WHERE IsSelected = 1")?.FirstOrDefault();
    }
}
