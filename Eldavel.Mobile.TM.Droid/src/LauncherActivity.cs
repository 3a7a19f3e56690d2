using Android.App;
using Android.Content;
using Android.OS;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Data.TM;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.TM.Droid
{
    /// <summary>
    /// Sets up the app (API address from the environment variable ELDAVEL_API_URL), asks for
    /// sign-in when no user is stored, then opens the asset list.
    /// </summary>
    [Activity(Label = "Task Manager", MainLauncher = true)]
    public class LauncherActivity : Activity
    {
        private const int ACT_LOGINACTIVITY = 100;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Initialization.Run(new ApplicationConfig { ApiUrl = System.Environment.GetEnvironmentVariable("ELDAVEL_API_URL") }, new TMSyncWrapper(), new LvmSyncData(), new TMTaskService(),
                new AppConfig { App = Apps.TaskManager, DatabaseFileName = "Eldavel.db", FileProvider = "com.eldavel.mobile.tm.fileprovider" });

            if (AccountData.HasLocalUser())
            {
                OpenAssetList();
            }
            else
            {
                StartActivityForResult(new Intent(this, typeof(LoginActivity)), ACT_LOGINACTIVITY);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == ACT_LOGINACTIVITY && resultCode == Result.Ok)
            {
                OpenAssetList();
            }
        }

        /// <summary>
        /// Waits for a sync that sign-in or the start began, so the list shows what it downloaded.
        /// The signed-in user's organisation becomes the current one when none is stored.
        /// </summary>
        private async void OpenAssetList()
        {
            await SyncService.Instance.Running;
            ApplicationSettings settings = TMUtil.ApplicationSetting;
            if (settings.CurrentOrg == null || settings.CurrentOrg == 0)
            {
                settings.CurrentOrg = AppSettings.LocalUser.OrgID;
                TMUtil.UpdateApplicationSettings(settings);
            }
            StartActivity(typeof(AssetListActivity));
            Finish();
        }
    }
}
