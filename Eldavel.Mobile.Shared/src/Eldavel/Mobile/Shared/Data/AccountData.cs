using System.Linq;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Data
{
    /// <summary>
    /// The signed-in user kept in the table LocalUser (one row at most).
    /// </summary>
    public static class AccountData
    {
        public static bool HasLocalUser()
        {
            return DataService.ExecuteScalar<int>("SELECT COUNT(*) FROM LocalUser") > 0;
        }

        /// <summary>
        /// Loads the stored user into AppSettings.LocalUser (null when none).
        /// </summary>
        public static LocalUser GetLocalUser()
        {
            AppSettings.LocalUser = DataService.ExecuteQuery<LocalUser>("SELECT * FROM LocalUser")?.FirstOrDefault();
            return AppSettings.LocalUser;
        }

        /// <summary>
        /// Replaces the stored user with this one and makes it AppSettings.LocalUser.
        /// </summary>
        public static void SaveLocalUser(LocalUser user)
        {
            DataService.ExecuteNonQuery("DELETE FROM LocalUser");
            DataService.ExecuteInsert(user);
            AppSettings.LocalUser = user;
        }

        public static void RemoveLocalUser()
        {
            DataService.ExecuteNonQuery("DELETE FROM LocalUser");
            AppSettings.LocalUser = null;
        }
    }
}
