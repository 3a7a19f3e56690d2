/*
 * Holds the configuration objects and sync services for the Android side; Initialization.Run fills
 * only AppConfig and ApplicationConfig, leaving the three sync properties null.
 */
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.Shared.Droid
{
    public class AppConfiguration
    {
        public ApplicationConfig ApplicationConfig { get; set; }
        public ISyncServiceBase ISyncServiceBase { get; set; }
        public ISyncData<object> ISyncData { get; set; }
        public ISyncService<object, object> ISyncService { get; set; }
        public AppConfig AppConfig { get; set; }
    }
}
