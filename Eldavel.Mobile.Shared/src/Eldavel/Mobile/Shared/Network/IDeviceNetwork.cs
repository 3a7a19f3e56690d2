/*
 * Platform contract for querying Wi-Fi and mobile data state, with NetworkState summing up
 * connectivity as none, Wi-Fi or mobile.
 */
namespace Eldavel.Mobile.Shared.Network
{
    public interface IDeviceNetwork
    {
        bool IsWifiEnabled();
        bool IsWifiConnected();
        NetworkState GetNetworkState();
        bool IsMobileDataEnabled();
    }

    public enum NetworkState
    {
        NoNetwork = 0,
        WiFi = 1,
        Mobile = 2
    }
}
