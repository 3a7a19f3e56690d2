namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// An entry of the server's contact-type list.
    /// </summary>
    public class ContactType
    {
        public string Description { get; set; }
    }
}
