using System;
using Eldavel.Mobile.Shared.Network;

namespace Eldavel.Mobile.Shared.Sync
{
    /// <summary>
    /// Sync preferences, kept in the one row (ID 1) of the table SyncSettings.
    /// </summary>
    [Table("SyncSettings")]
    public class SyncSettings
    {
        const int SETTINGSID = 1;

        [PrimaryKey]
        public int ID { get; set; } = SETTINGSID;
        public bool AutoSync { get; set; } = true;
        public int SyncFrequencyMins { get; set; } = 60;
        public DateTime? LastSyncDate { get; set; }

        [Ignore]
        public IDeviceNetwork DeviceNetwork { get; set; }

        /// <summary>
        /// The stored settings, or the defaults (auto sync every 60 minutes, never synced).
        /// </summary>
        public static SyncSettings Load()
        {
            using (var db = new SQLiteConnection(AppSettings.DbPath, false))
            {
                return db.Find<SyncSettings>(SETTINGSID) ?? new SyncSettings();
            }
        }

        public void Save()
        {
            using (var db = new SQLiteConnection(AppSettings.DbPath, false))
            {
                db.InsertOrReplace(this);
            }
        }
    }
}
