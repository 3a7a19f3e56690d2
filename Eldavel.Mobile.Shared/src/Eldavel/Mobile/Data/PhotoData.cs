using System.Collections.Generic;
using Eldavel.Mobile.Models;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Photos of an entity (table Entity_Photo): those stored under the entity's id, and those
    /// linked to it through Map_Task_Photo.
    /// </summary>
    public static class PhotoData
    {
        public static List<EntityPhoto> GetAllPhotosByEntityId(string entityId)
        {
            return DataQuery.Query<EntityPhoto>("SELECT * FROM Entity_Photo WHERE EntityID = ?", entityId);
        }

        public static IEnumerable<EntityPhoto> GetPhotosByEntityId(string entityId)
        {
            return DataQuery.Query<EntityPhoto>("SELECT p.* FROM Entity_Photo p JOIN Map_Task_Photo tp ON tp.PhotoId = p.PhotoID WHERE tp.EntityId = ?", entityId);
        }

        public static int PhotoCount(string entityId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Entity_Photo WHERE EntityID = ? OR PhotoID IN (SELECT PhotoId FROM Map_Task_Photo WHERE EntityId = ?)", entityId, entityId);
        }

        /// <summary>
        /// True when the building of the entity (a building's or an asset's) has no position yet.
        /// </summary>
        public static bool CheckLatLangForBuilding(int entityId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Map_Entity me JOIN Building b ON b.BuildingID = me.BuildingID WHERE me.EntityID = ? AND TRIM(IFNULL(b.LongLat, ''), ' ,') = ''", entityId) > 0;
        }

        /// <summary>
        /// Stores the position ("lat,long") on the entity's building.
        /// </summary>
        public static void UpdateLongLatForBuilding(string latLong, int entityId)
        {
            DataQuery.Execute("UPDATE Building SET LongLat = ? WHERE BuildingID = (SELECT BuildingID FROM Map_Entity WHERE EntityID = ?)", latLong, entityId);
        }

        /// <summary>
        /// The new row's id is set on the photo.
        /// </summary>
        public static bool InsertPhoto(EntityPhoto photo)
        {
            return DataService.ExecuteInsert(photo) > 0;
        }

        public static bool DeletePhotoById(int photoId)
        {
            return DataQuery.Execute("DELETE FROM Entity_Photo WHERE PhotoID = ?", photoId) > 0;
        }
    }
}
