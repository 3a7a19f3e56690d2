/*
 * Data shapes of a monitoring-visit upload. Each unit is built around one completed task. The task
 * carries its asset and a list of associated tasks. Beside it go the no-access attempts, the
 * signatures and the barcode requests waiting to be sent.
 */
using System;
using Eldavel.Mobile.Models.Sync;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Shared.Models.LMV
{
    /// <summary>
    /// One unit of a monitoring-visit upload: a completed task with its asset, and the pending
    /// no-access attempts, signatures and barcode requests.
    /// </summary>
    public class UploadLvmItem
    {
        public UploadLvmTaskItem Task { get; set; }
        public Attempts[] Attempts { get; set; }
        public Signatures[] Signatures { get; set; }
        public AssetRequest[] AssetRequests { get; set; }
    }

    /// <summary>
    /// Fields shared by the main task and its associated tasks; Started and Completed are strings,
    /// not DateTime values.
    /// </summary>
    public class UploadTaskItem
    {
        public int TaskID { get; set; }
        public int TaskStatusID { get; set; }
        public int EntityID { get; set; }
        public string Started { get; set; }
        public string Completed { get; set; }
        public string CompletionComments { get; set; }
    }

    /// <summary>
    /// Associated and AssociatedNotComplete count the other tasks on the same entity.
    /// </summary>
    public class UploadLvmTaskItem : UploadTaskItem
    {
        public int AssetID { get; set; }
        public int Associated { get; set; }
        public int AssociatedNotComplete { get; set; }
        /// <summary>
        /// The other tasks on the same entity, sent in the base task shape without asset data.
        /// </summary>
        public UploadTaskItem[] AssociatedTasks { get; set; }
        public UploadAsset Asset { get; set; }
    }

    /// <summary>
    /// A no-access attempt; Tag lists the ids of the tasks it covers, comma separated.
    /// </summary>
    public class Attempts
    {
        public int NoAccessID { get; set; }
        public int EntityID { get; set; }
        public int ReasonID { get; set; }
        /// <summary>
        /// Attempt and signature times are DateTime values, while task times in this file are
        /// strings.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public string Comment { get; set; }
        public string Tag { get; set; }
        public bool MarkNoAccess { get; set; }
        public string SignatureBase { get; set; }
        public string SignedPerson { get; set; }
        /// <summary>
        /// Photos sent with the attempt.
        /// </summary>
        public UploadEntityPhoto[] Photos { get; set; }
        public int MissedPhotoCount { get; set; }
    }

    public class Signatures
    {
        public int SignatureID { get; set; }
        public string SignatureBase { get; set; }
        public string SignedPerson { get; set; }
        public DateTime SignedDatetime { get; set; }
        /// <summary>
        /// One signature can cover several tasks, listed here by id.
        /// </summary>
        public int[] TaskIDs { get; set; }
    }

    public class UploadAssetResponse
    {
        /// <summary>
        /// An answer tied to a task-observation link by TaskObsID, with the answer text and its RAG
        /// result.
        /// </summary>
        public int TaskObsID { get; set; }
        public string ResponseJson { get; set; }
        public string RagResult { get; set; }
    }

    public class UploadAssetAttributeValue
    {
        public int AttributeValueID { get; set; }
        public string AttributeValue { get; set; }
        public int AssetID { get; set; }
    }

    public class UploadAssetSample
    {
        public int SampleID { get; set; }
        public int AssetID { get; set; }
        public int AnalysisTypeID { get; set; }
        public int SampleResultID { get; set; }
        /// <summary>
        /// Refers to a matrix type by its MatrixTypeId.
        /// </summary>
        public int MatrixTypeId { get; set; }
        public string DateOfSample { get; set; }
        public string DateOfResult { get; set; }
        /// <summary>
        /// A decimal, so the temperature keeps its exact decimal digits.
        /// </summary>
        public decimal Temperature { get; set; }
    }
}
