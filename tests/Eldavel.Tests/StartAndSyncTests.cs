/*
 * Restarts the app on the same device folder and checks sign-in, password reset, the start-up
 * choice of whether to sync, and what a sync uploads, keeps or drops. Restart disposes the sync
 * service, clears the initialization flag, resets the host and sets the network kind before
 * launching again, so the database and settings survive a restart. SetLastSync rewrites the stored
 * sync date and auto-sync flag, and Count reads the app database directly. Some tests edit the
 * server's JSON store or the API URL between launches to change what the next sync sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Sync;
using StandIn;

namespace Eldavel.Tests
{
    public class StartAndSyncTests
    {
        /// <summary>
        /// The app started again on the same device data folder, as after the process ended.
        /// </summary>
        static string Restart(Phone phone, NetworkKind network = NetworkKind.Wifi)
        {
            SyncService.Instance.Dispose();
            // Only the flag is cleared, so the next launch initializes again without wiping the
            // device folder.
            typeof(Initialization).GetProperty(nameof(Initialization.IsInitialized)).SetValue(null, false);
            Host.Reset();
            // The network kind must be set before launch, because start-up decides whether to sync
            // at that point.
            DeviceState.Network = network;
            Assert.True(Device.Program.Launch(Path.Combine(phone.Folder, "device")));
            return phone.Wait();
        }

        static void SetLastSync(DateTime? date, bool autoSync = true)
        {
            // Load, change, save: the other settings stay as they were.
            SyncSettings settings = SyncSettings.Load();
            settings.LastSyncDate = date;
            settings.AutoSync = autoSync;
            settings.Save();
        }

        static int Count(string sql, params object[] args)
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            return db.ExecuteScalar<int>(sql, args);
        }

        /// <summary>
        /// Completes task 101 of the kitchen tap through the asset list, the task row, the form and the signature.
        /// </summary>
        static void CompleteKitchenTapTask(Phone phone)
        {
            phone.Do("item lvAssetList 1");
            phone.Do("item tasksListview 1");
            Assert.Contains("Condition of the outlet", phone.Wait());
            // The form's answers, set by question view; with these the save is accepted.
            phone.Do("select #5 1");
            phone.Do("select #18 1");
            phone.Do("type #22 Under the sink");
            phone.Do("type #26 55");
            phone.Do("check #31");
            phone.Do("tap buttonSign");
            phone.Do("draw 10,10 50,40 90,20");
            phone.Do("tap Btn_Save");
            Assert.Contains("AssetDetailsActivity", phone.Wait());
            // After the save, task 101 has status 2 in the device database.
            Assert.Equal(1, Count("select count(*) from Task where TaskID = 101 and TaskStatusID = 2"));
            phone.Do("back");
        }

        [Fact]
        public void StartCopiesTheDatabaseOnceAsksForSignInAndSyncsOnlyWhenDue()
        {
            using var phone = new Phone(signIn: false);
            Assert.Contains("LoginActivity", phone.Do("screen"));
            Assert.True(File.Exists(AppSettings.DbPath));
            phone.Do("type Username user@example.com");
            phone.Do("type Password password1");
            phone.Do("tap Login");
            string screen = phone.Wait();
            Assert.Contains("AssetListActivity", screen);
            Assert.Contains("Kitchen Sink Tap", screen);
            // Signing in runs a first sync, which records its date.
            DateTime synced = SyncSettings.Load().LastSyncDate.Value;

            // A stored user goes straight to the list, the database kept; the last sync is recent, so none runs.
            screen = Restart(phone);
            Assert.Contains("AssetListActivity", screen);
            Assert.Contains("Kitchen Sink Tap", screen);
            Assert.Equal(synced, SyncSettings.Load().LastSyncDate);

            DateTime old = DateTime.Today.AddDays(-1);
            // An old date with auto-sync off still does not trigger a sync on start-up.
            SetLastSync(old, autoSync: false);
            Restart(phone);
            Assert.Equal(old, SyncSettings.Load().LastSyncDate);

            SetLastSync(old);
            Restart(phone);
            // An old date with auto-sync on does sync, and the stored date moves past the first
            // one.
            Assert.True(SyncSettings.Load().LastSyncDate > synced);
        }

        [Fact]
        public void SignInRejectsWhatItShould()
        {
            using var phone = new Phone(signIn: false);
            Assert.Contains("Msgbox TextView \"Please enter your e-mail and password\" color=#FF0000", phone.Do("tap Login"));
            phone.Do("type Username user@example.com");
            // A user name alone is still refused with the same message.
            Assert.Contains("Please enter your e-mail and password", phone.Do("tap Login"));

            phone.Do("type Password password1");
            phone.Do("network offline");
            // Being offline is checked before the credentials are sent.
            Assert.Contains("toast: No network connection: you cannot sign in", phone.Do("tap Login"));
            phone.Do("network wifi");

            phone.Do("type Password wrong");
            phone.Do("tap Login");
            Assert.Contains("Msgbox TextView \"Invalid e-mail or password\" color=#FF0000", phone.Wait());
            phone.Do("type Username locked@example.com");
            phone.Do("type Password password2");
            phone.Do("tap Login");
            // The locked account gets the same message as a wrong password.
            Assert.Contains("Invalid e-mail or password", phone.Wait());
            Assert.Contains("LoginActivity", phone.Do("back"));
            // No failed attempt leaves a local user behind.
            Assert.False(AccountData.HasLocalUser());

            // The fourth tap warns and the fifth opens the info dialog.
            for (int i = 0; i < 3; i++)
                phone.Do("tap Logo");
            Assert.Contains("toast: One more tap to show the app info", phone.Do("tap Logo"));
            Assert.Contains("\"App Info\"", phone.Do("tap Logo"));
        }

        [Fact]
        public void ForgottenPasswordShowsEachOutcomeAndReturnsToSignIn()
        {
            using var phone = new Phone(signIn: false);
            phone.Do("tap ForgotPassword");
            Assert.Contains("Please enter your e-mail address", phone.Do("tap btnResetPassword"));
            // An address with no dot after the @ is refused as invalid.
            phone.Do("type txtUsername user@example");
            Assert.Contains("Please enter a valid e-mail address", phone.Do("tap btnResetPassword"));
            foreach (var (email, message) in new[] { ("nobody@example.info", "No account was found for this e-mail address"),
                ("locked@example.com", "This account is locked"), ("retired@example.com", "This account has been retired") })
            {
                phone.Do("type txtUsername " + email);
                phone.Do("tap btnResetPassword");
                Assert.Contains("Msgbox TextView \"" + message + "\" color=#FF0000", phone.Wait());
            }
            phone.Do("type txtUsername user@example.com");
            phone.Do("network offline");
            Assert.Contains("toast: No network connection: the password reset cannot be sent", phone.Do("tap btnResetPassword"));
            phone.Do("network wifi");
            // Being offline sends nothing, so the store has no reset for this address.
            Assert.DoesNotContain("user@example.com", JsonNode.Parse(phone.Store)["PasswordResets"]?.ToJsonString() ?? "");

            phone.Do("tap btnResetPassword");
            Assert.Contains("An e-mail to reset your password has been sent", phone.Wait());
            // After a sent reset, the e-mail field is emptied.
            Assert.Equal("", ((Android.Widget.EditText)Host.Top.FindViewById(Layouts.IdOf("txtUsername"))).Text);
            Assert.Contains("user@example.com", JsonNode.Parse(phone.Store)["PasswordResets"].ToJsonString());
            Assert.Contains("LoginActivity", phone.Do("tap txtBack"));

            phone.Do("tap ForgotPassword");
            Assert.Contains("LoginActivity", phone.Do("tap linkSignIn"));
            phone.Do("tap ForgotPassword");
            Assert.Contains("LoginActivity", phone.Do("back"));
        }

        [Fact]
        public void NextSyncUploadsTheCompletedTaskDropsUnassignedAndAddsNewTasks()
        {
            using var phone = new Phone();
            CompleteKitchenTapTask(phone);

            JsonNode store = JsonNode.Parse(phone.Store);
            // Moving task 102 to org 11 unassigns it, and task 105 is added for asset 72.
            store["Tasks"].AsArray().First(t => (int)t["TaskID"] == 102)["OrgID"] = 11;
            store["Tasks"].AsArray().Add(JsonNode.Parse("{\"TaskID\":105,\"OrgID\":10,\"AssetID\":72,\"TaskStatusID\":0,\"Priority\":1,"
                + "\"DueDate\":\"2026-12-30T00:00:00\",\"DueTime\":\"10:00\",\"TaskTitle\":\"Extra check\",\"Done\":false}"));
            File.WriteAllText(phone.StoreFile, store.ToJsonString());
            // Two hours back is enough for the restart to sync, where a sync just after sign-in
            // was not.
            SetLastSync(DateTime.Now.AddHours(-2));

            string screen = Restart(phone);
            Assert.DoesNotContain("Kitchen Sink Tap", screen);
            Assert.DoesNotContain("Staff Shower", screen);
            store = JsonNode.Parse(phone.Store);
            Assert.Equal(101, (int)store["Uploads"].AsArray().Single()["Upload"]["Task"]["TaskID"]);
            Assert.True((bool)store["Tasks"].AsArray().First(t => (int)t["TaskID"] == 101)["Done"]);
            // Of the task ids 100 to 109, only 103 and 105 are left: 101 was uploaded and removed,
            // and 102 was dropped.
            Assert.Equal(new[] { 103, 105 }, Enumerable.Range(100, 10).Where(id => Count("select count(*) from Task where TaskID = ?", id) == 1));
            // The uploaded task's answers are cleared as well.
            Assert.Equal(0, Count("select count(*) from Asset_Response"));
        }

        [Fact]
        public void FailedOrOfflineSyncKeepsTheCompletedTaskAndTheSyncDate()
        {
            using var phone = new Phone();
            CompleteKitchenTapTask(phone);
            DateTime old = DateTime.Today.AddDays(-1);
            SetLastSync(old);

            // Nothing listens on port 1, so the sync fails to connect.
            System.Environment.SetEnvironmentVariable("ELDAVEL_API_URL", "http://127.0.0.1:1/");
            Restart(phone);
            Assert.Equal(1, Count("select count(*) from Task where TaskID = 101"));
            Assert.Equal(old, SyncSettings.Load().LastSyncDate);
            // The failed sync uploads nothing, keeps task 101 and leaves the old date in place.
            Assert.Null(JsonNode.Parse(phone.Store)["Uploads"]?.AsArray().FirstOrDefault());
            System.Environment.SetEnvironmentVariable("ELDAVEL_API_URL", phone.Url + "/");
            // The right URL, but offline: again nothing is synced.
            Restart(phone, NetworkKind.Offline);
            Assert.Equal(1, Count("select count(*) from Task where TaskID = 101"));
            Assert.Equal(old, SyncSettings.Load().LastSyncDate);
        }
    }
}
