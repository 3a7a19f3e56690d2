// Stand-in for the Android platform (Mono.Android): the small namespaces - Android.Resource, Android.OS,
// Android.Runtime, Android.Util, Android.Text (+ .Method, .Util), Android.Content.PM, Android.Content.Res,
// Android.Net connectivity (read from StandIn.DeviceState), Android.Database, Android.Webkit and the
// Android Support Library (Android.Support.V4.*).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Widget;

namespace Android
{
    /// <summary>
    /// The platform's own resource ids (android.R), with their real values.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Message = 16908299;
            public const int Text1 = 16908308;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public string GetString(string key) => _values.TryGetValue(key, out object value) ? value as string : null;

        public void PutString(string key, string value) => _values[key] = value;

        public Java.IO.ISerializable GetSerializable(string key) => _values.TryGetValue(key, out object value) ? value as Java.IO.ISerializable : null;

        public void PutSerializable(string key, Java.IO.ISerializable value) => _values[key] = value;
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";

        public static string Model => "Device";
    }

    public static class Environment
    {
        public static readonly string DirectoryPictures = "Pictures";
    }

    public interface IBinder
    {
    }

    public interface IParcelable
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Ids are fixed at build time here, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public class DisplayMetrics
    {
        public float Density { get; internal set; } = 2f;
    }

    /// <summary>
    /// The attributes of a layout element, handed to a view's (Context, IAttributeSet) constructor.
    /// </summary>
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagSigned = 4096
    }

    public interface IInputFilter
    {
        string Filter(string text);
    }

    /// <summary>
    /// Cuts text to at most Max characters (Android runs it on typed and on code-set text).
    /// </summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int _max;

        public InputFilterLengthFilter(int max)
        {
            _max = max;
        }

        public string Filter(string text) => text.Length > _max ? text.Substring(0, _max) : text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        internal TextChangedEventArgs()
        {
        }
    }
}

namespace Android.Text.Method
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public class DigitsKeyListener
    {
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions
    {
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        All = 15
    }

    public static class Linkify
    {
        /// <summary>
        /// Links only change how the text looks; taps are handled by the app's Click handlers.
        /// </summary>
        public static bool AddLinks(TextView text, MatchOptions mask) => false;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 65536
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        /// <summary>
        /// One entry when the device can answer the intent (an app activity, the camera, the settings screen).
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var found = new List<ResolveInfo>();
            if (StandIn.Host.CanResolve(intent))
            {
                found.Add(new ResolveInfo());
            }
            return found;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        /// <summary>
        /// Opens a file of the app's Assets folder.
        /// </summary>
        public Stream Open(string fileName) => System.IO.File.OpenRead(Path.Combine(StandIn.Host.AppDir, "Assets", fileName));
    }

    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    /// <summary>
    /// The phone's connection, as StandIn.DeviceState.Network says.
    /// </summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        public NetworkInfo ActiveNetworkInfo => StandIn.DeviceState.Network == StandIn.NetworkKind.Offline ? null : new NetworkInfo(StandIn.DeviceState.Network == StandIn.NetworkKind.Wifi ? ConnectivityType.Wifi : ConnectivityType.Mobile);

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo(networkType);
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type)
        {
            Type = type;
        }

        public ConnectivityType Type { get; }

        public bool IsConnected => (Type == ConnectivityType.Wifi ? StandIn.NetworkKind.Wifi : StandIn.NetworkKind.Mobile) == StandIn.DeviceState.Network;
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        internal WifiManager()
        {
        }

        public bool IsWifiEnabled => StandIn.DeviceState.Network == StandIn.NetworkKind.Wifi;
    }
}

namespace Android.Database
{
    /// <summary>
    /// Told by an adapter when its data changes (adapter views redraw their rows).
    /// </summary>
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}

namespace Android.Webkit
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public static class MimeTypeMap
    {
    }
}

namespace Android.Support.V4.App
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public static class ActivityCompat
    {
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// The colour value (ARGB) of a colour resource, read from the app's Resources/values.
        /// </summary>
        public static int GetColor(Context context, int id) => StandIn.Layouts.Color(id);
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// A Uri the camera can write to; here the file's own Uri, whose Path is the file.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
    }
}
