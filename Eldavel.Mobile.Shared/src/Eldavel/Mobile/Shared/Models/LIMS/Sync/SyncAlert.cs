namespace Eldavel.Mobile.Shared.Models.LIMS.Sync
{
    /// <summary>
    /// An alert sent with a LIMS download.
    /// </summary>
    public class SyncAlert
    {
    }
}
