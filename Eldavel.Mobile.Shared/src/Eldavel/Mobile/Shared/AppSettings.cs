/*
 * Holds process-wide static state that the data, sync and UI code share: configuration, the
 * signed-in user, sync objects and file locations. Initialize must run first, because DbPath joins
 * the personal folder with DatabaseFileName, which stays null until then. AccountData loads and
 * saves LocalUser here. ClearDown resets the user and the last sync date between sessions.
 */
using System.IO;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Image;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.Shared
{
    /// <summary>
    /// The app's global state: configuration, the signed-in user, sync objects and file paths.
    /// </summary>
    public static class AppSettings
    {
        public const string PictureFileName = "Pictures";
        public const string LoggerFolderName = "Logs";
        public const string BackupFolderName = "Backup";
        public const string BackUpFileName = "EldavelBackup.zip";
        public const string BackUpPicFileName = "EldavelPictures.zip";

        public static Apps App { get; private set; }
        public static ApplicationConfig AppSpecificConfig { get; set; }
        public static IImageProcessor<object> ImageProcessor { get; set; }
        public static LocalUser LocalUser { get; set; }
        public static SyncSettings SyncSettings { get; set; }
        public static ISyncServiceBase SyncWrapper { get; set; }
        public static ISyncService<object, object> SyncTaskService { get; set; }
        public static ISyncData<object> SyncData { get; set; }

        /// <summary>
        /// Only Initialize sets this, so DbPath cannot point elsewhere after start-up.
        /// </summary>
        public static string DatabaseFileName { get; private set; }
        /// <summary>
        /// The database lives in the app's personal folder (created when missing).
        /// </summary>
        public static string DbPath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create), DatabaseFileName);
        public static string PicturesPath { get; set; }
        public static string DBBackupPath { get; set; }
        public static string LogFileDir { get; set; }
        public static string LogFilePath { get; set; }

        /// <summary>
        /// The null-conditional reads let this run with no config, user or sync settings, and
        /// missing parts print as empty text. It still reads DbPath, so it needs Initialize first.
        /// </summary>
        public static string DebugInfo =>
            $"App: {App}\nDevice: {AppSpecificConfig?.DeviceName}\nAPI: {AppSpecificConfig?.ApiUrl}\nUser: {LocalUser?.FullName} ({LocalUser?.Email})\nLast sync: {SyncSettings?.LastSyncDate}\nDatabase: {DbPath}";

        public static void Initialize(AppConfig appConfig)
        {
            App = appConfig.App;
            DatabaseFileName = appConfig.DatabaseFileName;
        }

        /// <summary>
        /// Forgets the signed-in user and the last sync, so the next user starts afresh.
        /// </summary>
        public static void ClearDown()
        {
            LocalUser = null;
            // The SyncSettings object itself is kept and only its date is cleared. The null check
            // lets ClearDown run before any sync settings exist.
            if (SyncSettings != null)
                SyncSettings.LastSyncDate = null;
        }
    }
}
