namespace Eldavel.Mobile.Shared.Models.Manager
{
    /// <summary>
    /// The manager app's download.
    /// </summary>
    public class MobileManagerDownloadData
    {
    }
}
