// Stand-in for the Xamarin library Plugin.Geolocator (Xam.Plugin.Geolocator), fed by StandIn.DeviceState.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new DeviceGeolocator();

        sealed class DeviceGeolocator : IGeolocator
        {
            /// <summary>
            /// Location switched off: PositionUnavailable, as the plugin; no fix: null, as after a timeout.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                if (!StandIn.DeviceState.LocationEnabled)
                {
                    return Task.FromException<Position>(new GeolocationException(GeolocationError.PositionUnavailable));
                }
                // Timeout, token and heading are ignored and the result is ready at once, where
                // the plugin waits for a fix.
                var fix = StandIn.DeviceState.Fix;
                return Task.FromResult(fix.HasValue ? new Position { Latitude = fix.Value.Latitude, Longitude = fix.Value.Longitude } : null);
            }
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }

    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationError
    {
        PositionUnavailable
    }

    public class GeolocationException : Exception
    {
        public GeolocationException(GeolocationError error)
            : base("A geolocation error occured: " + error)
        {
        }
    }
}
