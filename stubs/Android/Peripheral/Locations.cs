// Stand-in for the Android platform (Mono.Android): Android.Locations, fed by the fix and the location
// switch of StandIn.DeviceState.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.OS;

namespace Android.Locations
{
    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public enum Availability
    {
        OutOfService,
        TemporarilyUnavailable,
        Available
    }

    public enum Accuracy
    {
        NoRequirement,
        Fine,
        Coarse
    }

    public class Criteria
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        // Registrations are the system service's, shared by every LocationManager handle.
        static readonly List<(ILocationListener Listener, SynchronizationContext Context)> Listeners = new List<(ILocationListener, SynchronizationContext)>();

        internal LocationManager()
        {
        }

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            // Criteria is ignored here, and the list is always gps then network. Android instead
            // filters the providers by the criteria.
            return new[] { GpsProvider, NetworkProvider }.Where(p => !enabledOnly || IsProviderEnabled(p)).ToList();
        }

        public string GetBestProvider(Criteria criteria, bool enabledOnly)
        {
            return GetProviders(criteria, enabledOnly).FirstOrDefault();
        }

        public bool IsProviderEnabled(string provider)
        {
            return StandIn.DeviceState.LocationEnabled && (provider == GpsProvider || provider == NetworkProvider);
        }

        public Location GetLastKnownLocation(string provider)
        {
            var fix = StandIn.DeviceState.Fix;
            return IsProviderEnabled(provider) && fix.HasValue ? new Location { Latitude = fix.Value.Latitude, Longitude = fix.Value.Longitude } : null;
        }

        /// <summary>
        /// Registers the listener; like a phone it gets the current fix a moment later, on the caller's thread.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are not read here. Android uses them to limit how often
            // updates arrive.
            var context = SynchronizationContext.Current;
            lock (Listeners)
            {
                if (!Listeners.Any(l => l.Listener == listener))
                {
                    Listeners.Add((listener, context));
                }
            }
            Deliver(listener, context);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Listeners)
            {
                Listeners.RemoveAll(l => l.Listener == listener);
            }
        }

        /// <summary>
        /// Sends the device's current fix to every registered listener (called when the fix changes).
        /// </summary>
        internal static void Publish()
        {
            lock (Listeners)
            {
                foreach (var l in Listeners.ToList())
                {
                    Deliver(l.Listener, l.Context);
                }
            }
        }

        static void Deliver(ILocationListener listener, SynchronizationContext context)
        {
            if (context == null)
            {
                return;
            }
            // This stub only ever calls OnLocationChanged. Android also calls OnProviderEnabled
            // and OnProviderDisabled when a provider is switched on or off.
            context.Post(_ =>
            {
                Location location = new LocationManager().GetLastKnownLocation(GpsProvider);
                bool registered;
                lock (Listeners)
                {
                    registered = Listeners.Any(l => l.Listener == listener);
                }
                if (location != null && registered)
                {
                    listener.OnLocationChanged(location);
                }
            }, null);
        }
    }
}
