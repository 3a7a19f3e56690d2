using System;
using Eldavel.Mobile.Shared.Models.LMV;

namespace Eldavel.Mobile.Models.Sync
{
    /// <summary>
    /// An asset being sent, with what was recorded against its entity. The asset auditor fills
    /// MapEntityID, NoAccess, Attachments and ObservationResponses; the monitoring visit fills
    /// EntityID, AssetResponses, AttributeValues, AssetSamples and RAG.
    /// </summary>
    public class UploadAsset
    {
        public int AssetID { get; set; }
        public int BuildingID { get; set; }
        public int AssetSpaceID { get; set; }
        public int AssetTypeID { get; set; }
        public int AssetAreaID { get; set; }
        public string Barcode { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string FurtherComments { get; set; }
        public string LongLat { get; set; }
        public int MapEntityID { get; set; }
        public int EntityID { get; set; }
        public UploadEntityNoAccess NoAccess { get; set; }
        public UploadEntityPhoto[] Photos { get; set; }
        public UploadEntityNote[] Notes { get; set; }
        public UploadEntityAttachement[] Attachments { get; set; }
        public UploadAssetResponseAA[] ObservationResponses { get; set; }
        public UploadAssetResponse[] AssetResponses { get; set; }
        public UploadAssetAttributeValue[] AttributeValues { get; set; }
        public UploadAssetSample[] AssetSamples { get; set; }
        public string RAG { get; set; }
        public int MissedPhotoCount { get; set; }
    }

    /// <summary>
    /// ImageContent is the picture file as base64, filled after the row is read.
    /// </summary>
    public class UploadEntityPhoto
    {
        public string ImageName { get; set; }
        public string ImageType { get; set; }
        public DateTime TimeStamp { get; set; }
        public string ImageContent { get; set; }
    }

    public class UploadEntityNote
    {
        public int NoteID { get; set; }
        public int EntityID { get; set; }
        public string Note { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class UploadEntityAttachement
    {
        public int AttachmentID { get; set; }
        public int EntityID { get; set; }
        public string AttachmentFileName { get; set; }
        public string AttachmentFileType { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class UploadEntityNoAccess
    {
        public int NoAccessID { get; set; }
        public int EntityID { get; set; }
        public int ReasonID { get; set; }
        public DateTime Timestamp { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// True when a reason or a comment was recorded.
        /// </summary>
        public bool IsSet()
        {
            return ReasonID > 0 || !string.IsNullOrWhiteSpace(Comment);
        }
    }
}
