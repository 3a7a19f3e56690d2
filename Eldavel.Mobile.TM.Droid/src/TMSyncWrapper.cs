using System;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Models.LMV;
using Eldavel.Mobile.Shared.Models.TM;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.TM.Droid
{
    /// <summary>
    /// The task manager's upload and download, run by SyncService on a background thread.
    /// </summary>
    public class TMSyncWrapper : ISyncServiceBase
    {
        /// <summary>
        /// Sends each completed item; an item the server accepts is removed locally with its files.
        /// </summary>
        public void UploadSync(int? currentItemId)
        {
            foreach (UploadLvmItem item in AppSettings.SyncData.UploadItems)
            {
                var response = AppSettings.SyncTaskService.SendCompletedTaskAsync(item).GetAwaiter().GetResult();
                if (response.Success == true && response.Result)
                {
                    LvmSyncData.DeleteAssociatedFiles(item);
                    LvmSyncData.DeleteUploadItemData(item);
                }
            }
        }

        /// <summary>
        /// Fetches the tasks not held yet, stores them and drops the tasks the server no longer
        /// assigns. False when the server could not be asked (SyncService then keeps the sync date).
        /// </summary>
        public bool DownloadSync(int? currentItemId)
        {
            string lastSyncDate = AppSettings.SyncSettings.LastSyncDate?.ToDateTimeString(Constants.FORMAT_DATETIMESYNC) ?? string.Empty;
            var response = AppSettings.SyncTaskService.GetLatestTasksAsync(lastSyncDate, LvmSyncData.GetTaskIds()).GetAwaiter().GetResult();
            if (response.Success != true || !(response.Result is DownloadTMItems download))
            {
                return false;
            }

            LvmSyncData.InsertDownloadedData(download);
            foreach (int taskId in download.RemoveTasks ?? new int[0])
            {
                LvmSyncData.DeleteUploadItemData(taskId);
            }
            return true;
        }
    }
}
