using System.Linq;

namespace Eldavel.Mobile.Data.TM
{
    public static class TMUtil
    {
        /// <summary>
        /// The stored settings, or new empty ones (ID 1) when none are saved yet.
        /// </summary>
        public static ApplicationSettings ApplicationSetting
        {
            get
            {
                return DataService.ExecuteQuery<ApplicationSettings>("SELECT * FROM ApplicationSettings WHERE ID = 1")?.FirstOrDefault() ?? new ApplicationSettings { ID = 1 };
            }
        }

        public static void UpdateApplicationSettings(ApplicationSettings settings)
        {
            DataService.ExecuteInsertOrReplace(settings);
        }
    }
}
