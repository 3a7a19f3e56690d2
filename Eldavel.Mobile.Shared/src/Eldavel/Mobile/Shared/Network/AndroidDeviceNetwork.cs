/*
 * Answers network questions from Android's connectivity and wifi system services, looked up afresh
 * on each call.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;

namespace Eldavel.Mobile.Shared.Network
{
    /// <summary>
    /// The device's network state from Android's ConnectivityManager and WifiManager.
    /// </summary>
    public class AndroidDeviceNetwork : IDeviceNetwork
    {
        /// <summary>
        /// Fetched on every access, not cached.
        /// </summary>
        static ConnectivityManager Connectivity => (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);

        public bool IsWifiEnabled()
        {
            return ((WifiManager)Application.Context.GetSystemService(Context.WifiService)).IsWifiEnabled;
        }

        public bool IsWifiConnected()
        {
            // A missing wifi NetworkInfo gives null, and the == true comparison turns that into
            // false.
            return Connectivity.GetNetworkInfo(ConnectivityType.Wifi)?.IsConnected == true;
        }

        public NetworkState GetNetworkState()
        {
            NetworkInfo info = Connectivity.ActiveNetworkInfo;
            // No active network, or one that is not connected, counts as no network; any connected
            // type other than wifi is reported as Mobile.
            if (info == null || !info.IsConnected)
                return NetworkState.NoNetwork;
            return info.Type == ConnectivityType.Wifi ? NetworkState.WiFi : NetworkState.Mobile;
        }

        public bool IsMobileDataEnabled()
        {
            // Checks that the mobile network is connected; a null NetworkInfo counts as false.
            return Connectivity.GetNetworkInfo(ConnectivityType.Mobile)?.IsConnected == true;
        }
    }
}
