namespace Eldavel.Mobile.Shared.Models.LIMS
{
    /// <summary>
    /// A row of the table Org as LIMSUtil reads it; IsClient and IsSelected are 0 or 1.
    /// </summary>
    public class Organisation
    {
        public int OrgId { get; set; }
        public string CompanyName { get; set; }
        public int IsSelected { get; set; }
        public int IsClient { get; set; }
    }
}
