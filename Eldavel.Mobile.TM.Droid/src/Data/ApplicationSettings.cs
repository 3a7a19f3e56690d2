namespace Eldavel.Mobile.Data.TM
{
    /// <summary>
    /// The app's saved choices: the organisation whose assets are listed and the sort menu item
    /// (0 = none chosen yet). One row, ID 1.
    /// </summary>
    [Table("ApplicationSettings")]
    public class ApplicationSettings
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int? CurrentOrg { get; set; }
        public int OrderBy { get; set; }
    }
}
