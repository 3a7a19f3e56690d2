/*
 * Shapes of one building audit to send: the task row with its times, comment and signature, then
 * the building entity with its no-access record, photos, notes and attachments, and under it the
 * assets, each carrying its observation answers as UploadAssetResponseAA.
 */
namespace Eldavel.Mobile.Models.Sync
{
    /// <summary>
    /// One finished building audit to send: the task row with its building and assets.
    /// </summary>
    public class UploadAssetAuditorItem
    {
        public int TaskID { get; set; }
        public int TaskStatusID { get; set; }
        public int EntityID { get; set; }
        public string Started { get; set; }
        public string Completed { get; set; }
        public string CompletionComment { get; set; }
        public int BuildingID { get; set; }
        /// <summary>
        /// EntityType takes Map_Entity's letters, 'B' for a building and 'A' for an asset.
        /// </summary>
        public string EntityType { get; set; }
        public string LongLat { get; set; }
        public int EntitySchematicID { get; set; }
        public string SignatureBase64 { get; set; }
        public string SignedPerson { get; set; }
        public UploadBuilding Building { get; set; }
    }

    public class UploadBuilding
    {
        public int BuildingID { get; set; }
        public int EntityID { get; set; }
        public int EntitySchematicID { get; set; }
        public string LongLat { get; set; }
        public UploadEntityNoAccess NoAccess { get; set; }
        public UploadEntityPhoto[] Photos { get; set; }
        public UploadEntityNote[] Notes { get; set; }
        public UploadEntityAttachement[] Attachments { get; set; }
        public int MissedPhotoCount { get; set; }
        public UploadAsset[] Assets { get; set; }
    }

    public class UploadAssetResponseAA
    {
        public int ObservationID { get; set; }
        public string Response { get; set; }
        public string RagResult { get; set; }
    }
}
