/*
 * Generic sync contracts. ISyncData exposes upload items of type T and pending-work checks, and
 * ISyncServiceBase runs a download or an upload for an optional item id. Two delegates and
 * SyncStatus describe sync events, refusal and state.
 */
using System.Collections.Generic;
using Eldavel.Mobile.Shared.Network;

namespace Eldavel.Mobile.Shared.Sync
{
    public interface ISyncData<T>
    {
        bool HasIncompleteAudit();
        bool HasPendingUploads();
        T GetUploadItem(int id);
        List<T> UploadItems { get; }
    }

    public interface ISyncServiceBase
    {
        bool DownloadSync(int? currentItemId);
        void UploadSync(int? currentItemId);
    }

    public delegate void SyncEvent();
    /// <summary>
    /// The handler receives both whether a sync is already running and the current NetworkState.
    /// </summary>
    public delegate void SyncNotAllowed(bool isSyncing, NetworkState state);

    public enum SyncStatus
    {
        UpToDate = 0,
        Uploading = 1,
        Downloading = 2,
        NotAllowed = 3,
        CannotConnect = 4,
        Error = 5
    }
}
