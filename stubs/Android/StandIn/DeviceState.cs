// Stand-in for the Android platform (Mono.Android): the phone's state that the user sets through the device
// (network, location) and the barcode scanner the app asks for a scan.
using System;

namespace StandIn
{
    public enum NetworkKind
    {
        Wifi,
        Mobile,
        Offline
    }

    public static class DeviceState
    {
        static (double Latitude, double Longitude)? _fix;
        static bool _locationEnabled = true;

        public static NetworkKind Network { get; set; } = NetworkKind.Wifi;

        /// <summary>
        /// The current location fix; null = none. A change reaches the registered location listeners.
        /// </summary>
        public static (double Latitude, double Longitude)? Fix
        {
            get => _fix;
            set
            {
                _fix = value;
                Android.Locations.LocationManager.Publish();
            }
        }

        /// <summary>
        /// The location switch (gps and network providers).
        /// </summary>
        public static bool LocationEnabled
        {
            get => _locationEnabled;
            set
            {
                _locationEnabled = value;
                Android.Locations.LocationManager.Publish();
            }
        }

        internal static void Reset()
        {
            Network = NetworkKind.Wifi;
            _fix = null;
            _locationEnabled = true;
        }
    }

    /// <summary>
    /// The scanner: the app asks for a scan, the user answers it with a code or cancels.
    /// </summary>
    public static class BarcodeScanner
    {
        static Action<string> _pending;

        public static void Request(Action<string> onResult)
        {
            _pending = onResult;
        }

        public static bool Pending => _pending != null;

        /// <summary>
        /// Hands the code to the waiting request (on the UI thread); nothing happens when none waits.
        /// </summary>
        public static void Answer(string code)
        {
            Action<string> pending = _pending;
            _pending = null;
            if (pending != null)
            {
                Host.Post(() => pending(code));
            }
        }

        /// <summary>
        /// Answers the waiting request with null.
        /// </summary>
        public static void Cancel()
        {
            Answer(null);
        }

        internal static void Reset()
        {
            _pending = null;
        }
    }
}
