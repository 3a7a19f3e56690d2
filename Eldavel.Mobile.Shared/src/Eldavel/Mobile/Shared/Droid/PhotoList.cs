namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// The photo folder and the file the camera writes to, kept while the photo list is re-created.
    /// </summary>
    public static class PhotoList
    {
        public static Java.IO.File Dir { get; set; }
        public static Java.IO.File FileInDirectory { get; set; }
    }
}
