namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// The signed-in user (table LocalUser); Token is the bearer token of the web API.
    /// </summary>
    [Table("LocalUser")]
    public class LocalUser
    {
        [PrimaryKey]
        public int PersonID { get; set; }
        public int OrgID { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
