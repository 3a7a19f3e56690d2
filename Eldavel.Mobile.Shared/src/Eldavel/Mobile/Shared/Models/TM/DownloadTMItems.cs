using Eldavel.Mobile.Shared.Models.LMV;

namespace Eldavel.Mobile.Shared.Models.TM
{
    /// <summary>
    /// The task manager's download: the same shape as the LVM one, as both fill the same tables
    /// through LvmSyncData.
    /// </summary>
    public class DownloadTMItems : DownloadLvmItems
    {
    }
}
