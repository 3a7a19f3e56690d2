namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// An entry of the server's reject-reason list.
    /// </summary>
    public class RejectReason
    {
        public string Description { get; set; }
    }
}
