using System.Collections.Generic;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;

namespace Eldavel.Mobile.Shared.Data.SharedLmvTM
{
    /// <summary>
    /// The no-access record of an entity (one at most) and the reasons to choose from.
    /// </summary>
    public static class AssetNoAccess
    {
        /// <summary>
        /// A new list on every read, never null.
        /// </summary>
        public static List<NoAccessReason> NoAccessReasons => LMV.BuildingData.NoAccessReasons ?? new List<NoAccessReason>();

        public static void InsertOrUpdateNoAccessReason(EntityNoAccess noAccess)
        {
            BuildingAssetsData.InsertNoAccessReason(noAccess);
        }

        public static EntityNoAccess GetSysNoAccessByEntityId(int entityId)
        {
            return BuildingAssetsData.GetNoAccessByEntityId(entityId);
        }

        public static void DeleteNoAccess(int entityId)
        {
            DataQuery.Execute("DELETE FROM Entity_NoAccess WHERE EntityID = ?", entityId);
        }
    }
}
