using System;

namespace Eldavel.Mobile.Models
{
    [Table("Task")]
    public class TaskTable
    {
        [PrimaryKey]
        public int TaskID { get; set; }
        public int TaskStatusID { get; set; }
        public string Started { get; set; }
        public string Completed { get; set; }
        public string CompletionComment { get; set; }
        public string SignedPerson { get; set; }
        public string SignatureBase64 { get; set; }
    }

    /// <summary>
    /// EntityType is 'B' for a building's entity and 'A' for an asset's; a building entity has
    /// AssetID 0.
    /// </summary>
    [Table("Map_Entity")]
    public class MapEntity
    {
        [PrimaryKey, AutoIncrement]
        public int EntityID { get; set; }
        public int BuildingID { get; set; }
        public int AssetID { get; set; }
        public string EntityType { get; set; }
    }

    [Table("Entity_NoAccess")]
    public class EntityNoAccess
    {
        [PrimaryKey, AutoIncrement]
        public int NoAccessId { get; set; }
        public int EntityId { get; set; }
        public int ReasonId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// PhotoID is null until the row is stored, so a lookup that finds no row gives null rather
    /// than 0.
    /// </summary>
    [Table("Entity_Photo")]
    public class EntityPhoto
    {
        [PrimaryKey, AutoIncrement]
        public int? PhotoID { get; set; }
        public int EntityID { get; set; }
        public int TaskID { get; set; }
        public string ImageFileName { get; set; }
        public string ImageExtension { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
