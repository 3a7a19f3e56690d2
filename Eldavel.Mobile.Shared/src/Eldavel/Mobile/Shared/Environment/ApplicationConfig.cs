namespace Eldavel.Mobile.Shared.Environment
{
    /// <summary>
    /// The web addresses the app talks to and the device's name.
    /// </summary>
    public class ApplicationConfig
    {
        public string ApiUrl { get; set; }
        public string ElearningUrl { get; set; }
        public string ManagerUrl { get; set; }
        public string FileViewerUrl { get; set; }
        public string LIMSUrl { get; set; }
        public string DeviceName { get; set; }
    }
}
