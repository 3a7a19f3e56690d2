// Stand-in for the Android platform (Mono.Android): Android.Net.Uri.
using Android.OS;

namespace Android.Net
{
    public sealed class Uri : IParcelable
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new global::System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        /// <summary>
        /// The decoded path, e.g. "/data/Pictures/a.jpg" for "file:///data/Pictures/a.jpg".
        /// </summary>
        public string Path => global::System.Uri.UnescapeDataString(new global::System.Uri(_text).AbsolutePath);

        public string LastPathSegment
        {
            get
            {
                string path = Path.TrimEnd('/');
                return path.Length == 0 ? null : path.Substring(path.LastIndexOf('/') + 1);
            }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
