/*
 * Sets up and tears down the app's process-wide static state. Run must come first: it stores
 * configuration, copies the bundled SQLite database on first launch, fills AppSettings with paths
 * and services, and may start a sync. ClearDownAsync undoes this, and IsInitialized gates both
 * methods so repeated calls do nothing.
 */
using Android.App;
using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Sync;
using SQLitePCL;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// Helper class for initializing / clearing down the static environment
    /// </summary>
    public static class Initialization
    {
        /// <summary>
        /// App configuration
        /// </summary>
        public static AppConfiguration AppConfiguration { get; set; }
        /// <summary>
        /// Asset path
        /// </summary>
        public static string AssetPath => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        /// <summary>
        /// Is initialized
        /// </summary>
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// File provider
        /// </summary>
        public static string FileProvider { get; private set; }

        /// <summary>
        /// Run the initialization
        /// </summary>
        /// <param name="applicationConfig">Application config</param>
        /// <param name="iSyncServiceBase">Sync service</param>
        /// <param name="iSyncData">Sync data</param>
        /// <param name="iSyncService">Sync task service</param>
        /// <param name="appConfig">App config</param>
        public static void Run(ApplicationConfig applicationConfig, ISyncServiceBase iSyncServiceBase, ISyncData<object> iSyncData, ISyncService<object, object> iSyncService, AppConfig appConfig)
        {
            // A second call returns at once, so any arguments passed then are ignored.
            if (IsInitialized) return;
            AppConfiguration = new AppConfiguration { AppConfig = appConfig, ApplicationConfig = applicationConfig };
            AppSettings.Initialize(appConfig);
            FileProvider = appConfig.FileProvider;
            // Written onto the caller's object, which AppSettings.AppSpecificConfig later also
            // holds.
            applicationConfig.DeviceName = $"{Android.OS.Build.Manufacturer} {Android.OS.Build.Model}";

            Batteries_V2.Init();
            // An existing database file is kept as it is; the asset is copied only when no file
            // exists yet.
            if (!File.Exists(AppSettings.DbPath))
            {
                using (BinaryReader inputStream = new BinaryReader(Application.Context.Assets.Open(AppSettings.DatabaseFileName)))
                using (BinaryWriter outputStream = new BinaryWriter(new FileStream(AppSettings.DbPath, FileMode.OpenOrCreate)))
                {
                    // Copies in 2048-byte chunks until Read returns 0, so a 5000-byte asset takes
                    // writes of 2048, 2048 and 904 bytes.
                    byte[] buffer = new byte[2048];
                    int length;
                    while ((length = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                        outputStream.Write(buffer, 0, length);
                }
            }

            AppSettings.SyncSettings = SyncSettings.Load();
            AppSettings.ImageProcessor = new ImageProcessor();
            // The three sync services are assigned only together; if any one is null, none is set
            // here.
            if (iSyncData != null && iSyncService != null && iSyncServiceBase != null)
            {
                AppSettings.SyncWrapper = iSyncServiceBase;
                AppSettings.SyncTaskService = iSyncService;
                AppSettings.SyncData = iSyncData;
            }
            AppSettings.AppSpecificConfig = applicationConfig;

            AppSettings.PicturesPath = Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            AppSettings.LogFileDir = Application.Context.GetExternalFilesDir(AppSettings.LoggerFolderName).AbsolutePath;
            // The file name is the current time formatted with FORMAT_DATEFILE, so runs that
            // format to the same text share one log file.
            AppSettings.LogFilePath = Path.Combine(AppSettings.LogFileDir, DateTime.Now.ToDateTimeString(Constants.FORMAT_DATEFILE) + ".log");
            AppSettings.DBBackupPath = Application.Context.GetExternalFilesDir(AppSettings.BackupFolderName).AbsolutePath;

            AppSettings.SyncSettings.DeviceNetwork = new Network.AndroidDeviceNetwork();

            if (AccountData.HasLocalUser())
            {
                AccountData.GetLocalUser();
                // Sync starts only for a stored user with auto sync on and either no earlier sync
                // or at least SyncFrequencyMins elapsed; with 30 and a last sync 45 minutes ago it
                // runs. It is not awaited, so Run returns while it proceeds.
                if (AppSettings.SyncSettings.AutoSync)
                    if (AppSettings.SyncSettings.LastSyncDate == null || (DateTime.Now - AppSettings.SyncSettings.LastSyncDate.Value).TotalMinutes >= AppSettings.SyncSettings.SyncFrequencyMins)
                        SyncService.Instance.RunSynchronizeAsync();
            }

            // Set last, so an exception earlier in Run leaves the flag false and a later call
            // repeats the whole setup.
            IsInitialized = true;
        }

        /// <summary>
        /// Clear down the static environment
        /// </summary>
        /// <returns>Is cleared down</returns>
        public static async Task<bool> ClearDownAsync()
        {
            // Returns false without touching anything when Run has not completed.
            if (!IsInitialized)
                return false;

            // Logoff runs before settings and the local user are cleared; if it throws, nothing
            // below runs and IsInitialized stays true.
            await AccountService.MobileLogoffAsync();

            AppSettings.ClearDown();
            AccountData.RemoveLocalUser();
            SyncService.Instance.Dispose();
            File.Delete(AppSettings.DbPath);

            // Only picture deletion is guarded: a failure here is logged and the method still
            // resets the flag and returns true.
            try
            {
                if (Directory.Exists(AppSettings.PicturesPath))
                    foreach (string filePath in Directory.GetFiles(AppSettings.PicturesPath))
                        if (File.Exists(filePath))
                            File.Delete(filePath);
            }
            catch (Exception exception) when (exception != null)
            {
                Logging.Logger.LogException(nameof(Initialization), "ClearDown", exception: exception, StackTrace: exception.StackTrace, restScore: false, isSoftException: true);
            }

            IsInitialized = false;
            
            return true;
        }
    }
}
