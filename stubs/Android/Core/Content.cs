// Stand-in for the Android platform (Mono.Android): Android.Content - Context, Intent and the dialog types.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";

        static readonly ContentResolver Resolver = new ContentResolver();
        static readonly Android.Content.Res.Resources AppResources = new Android.Content.Res.Resources();

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public void StartActivity(Intent intent)
        {
            StandIn.Host.StartFor(intent, this as Activity, -1);
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LocationService:
                    return new Android.Locations.LocationManager();
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case WifiService:
                    return new Android.Net.Wifi.WifiManager();
                default:
                    return null;
            }
        }

        public ContentResolver ContentResolver => Resolver;

        public Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();

        public Android.Content.Res.Resources Resources => AppResources;

        public Android.Content.Res.AssetManager Assets => new Android.Content.Res.AssetManager();

        /// <summary>
        /// Broadcasts (the media scanner's) have no receiver here.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new StandIn.ResourceDrawable(id);

        /// <summary>
        /// DataDir/files/type, created when missing.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            // Unlike Android's GetExternalFilesDir, which can return null when shared storage is
            // unavailable, this stub always returns a directory, created if needed under the
            // host's data directory.
            string path = Path.Combine(StandIn.Host.DataDir, "files", type ?? string.Empty);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        /// <summary>
        /// The packageContext argument is ignored here and only the activity type is kept as
        /// Component, whereas Android uses the context's package together with the class to name
        /// the component.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        /// <summary>
        /// The activity class the intent names, if any.
        /// </summary>
        internal Type Component { get; }

        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        internal object GetExtra(string name) => _extras.TryGetValue(name, out object value) ? value : null;

        public string GetStringExtra(string name) => GetExtra(name) as string;

        public int GetIntExtra(string name, int defaultValue) => GetExtra(name) is int value ? value : defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => GetExtra(name) is bool value ? value : defaultValue;
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs()
        {
        }
    }
}
