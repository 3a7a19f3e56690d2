namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// Which app runs on the library, its bundled database and its file-provider authority.
    /// </summary>
    public class AppConfig
    {
        public Apps App { get; set; }
        public string DatabaseFileName { get; set; }
        public string FileProvider { get; set; }
    }
}
