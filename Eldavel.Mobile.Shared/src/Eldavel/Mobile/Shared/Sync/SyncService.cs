using System;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Network;

namespace Eldavel.Mobile.Shared.Sync
{
    /// <summary>
    /// Runs one sync at a time: upload, then download, through AppSettings.SyncWrapper on a
    /// background thread, and records the sync date when the download succeeded.
    /// </summary>
    public class SyncService : IDisposable
    {
        static SyncService _instance;

        public static SyncService Instance => _instance ?? (_instance = new SyncService());

        /// <summary>
        /// The item the user is on, handed to the wrapper's upload and download.
        /// </summary>
        public int? CurrentItemId { get; set; }

        /// <summary>
        /// The sync that runs now, or the last one (completed); callers may wait for it.
        /// </summary>
        public Task Running { get; private set; } = Task.CompletedTask;

        /// <summary>
        /// Does nothing without a network; while a sync is running it hands back that one.
        /// </summary>
        public Task RunSynchronizeAsync() => Running.IsCompleted ? Running = SynchronizeAsync() : Running;

        async Task SynchronizeAsync()
        {
            var network = AppSettings.SyncSettings.DeviceNetwork?.GetNetworkState() ?? NetworkState.NoNetwork;
            if (network == NetworkState.NoNetwork || AppSettings.SyncWrapper == null)
                return;

            try
            {
                var itemId = CurrentItemId;
                var downloaded = await Task.Run(() =>
                {
                    AppSettings.SyncWrapper.UploadSync(itemId);
                    return AppSettings.SyncWrapper.DownloadSync(itemId);
                });

                if (downloaded)
                {
                    AppSettings.SyncSettings.LastSyncDate = DateTime.Now;
                    AppSettings.SyncSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(SyncService), nameof(RunSynchronizeAsync), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Drops this instance; the next Instance is a new one (used at sign-out).
        /// </summary>
        public void Dispose()
        {
            if (_instance == this)
                _instance = null;
            CurrentItemId = null;
        }
    }
}
