// Stand-in for the Android platform (Mono.Android): Android.Provider (system settings, media store).
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public static class Secure
        {
            public const string LocationProvidersAllowed = "location_providers_allowed";

            /// <summary>
            /// The allowed location providers follow the device's location switch ("" when off).
            /// </summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name == LocationProvidersAllowed)
                {
                    return StandIn.DeviceState.LocationEnabled ? "gps,network" : string.Empty;
                }
                return null;
            }
        }
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
