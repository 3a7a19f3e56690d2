/*
 * Reads and writes building-related rows in the local database: a building by primary id,
 * no-access records, the list of no-access reasons, and the Map_Entity id tied to a building.
 */
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Models.AssetAuditor;
using System.Collections.Generic;

namespace Eldavel.Mobile.Shared.Data.LMV
{
    public class BuildingData
    {
        /// <summary>
        /// A missing row comes back as null; a read error reaches the caller.
        /// </summary>
        public static Building GetBuilding(int id)
        {
            try
            {
                return DataService.ReadByPrimaryId<Building>(id);
            }
            catch (System.InvalidOperationException) { return null; }
        }

        /// <summary>
        /// A NoAccessId of 0 marks a new record to insert; any other value updates the existing row
        /// with that id.
        /// </summary>
        public static void InsertNoAccessReason(EntityNoAccess noAccess)
        {
            if (noAccess.NoAccessId == 0)
                DataService.ExecuteInsert(noAccess);
            else
                DataService.ExecuteUpdate(noAccess);
        }

        /// <summary>
        /// Ordered by description so the reasons come back alphabetically.
        /// </summary>
        public static List<NoAccessReason> NoAccessReasons => DataService.ExecuteQuery<NoAccessReason>("SELECT ReasonID, ReasonDescription FROM sys_NoAccessReasons ORDER BY ReasonDescription");

        /// <summary>
        /// Reads only the building's own 'B' map row, not rows where the building appears under a
        /// tagged site.
        /// </summary>
        public static int GetEntityId(int buildingId) => DataService.ExecuteScalar<int>($"SELECT EntityID FROM Map_Entity WHERE BuildingID = {buildingId} AND EntityType = 'B'");
    }
}
