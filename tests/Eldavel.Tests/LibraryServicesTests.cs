/*
 * Tests the service layer and several device screens against the server at phone.Url, whose
 * received request text can be read back from phone.Store. The tests cover the manager download
 * and course traces, notification, system and registration calls, backup export and import, the
 * date range screen, the two-choice question control, and a sample program run through its entry
 * point. Run clears the synchronization context so library awaits do not need the blocked test
 * thread, while Await instead pumps the host's idle loop for work that needs the UI thread. Tests
 * that change AppSettings restore them in finally so the tests that follow see the usual
 * configuration.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.Manager;
using Eldavel.Mobile.Shared.Models.Manager.ApiModel;
using StandIn;

namespace Eldavel.Tests
{
    public class LibraryServicesTests
    {
        /// <summary>
        /// Ids the server's data is expected to return; results are compared against them.
        /// </summary>
        static readonly Guid NotificationId = Guid.Parse("3f2b8c1e-6d4a-4f0e-9b7a-1c5d2e8f4a10");
        static readonly Guid CourseToken = Guid.Parse("9a7e4d2c-1b3f-4e6a-8c5d-2f0b7e9a1c34");

        /// <summary>
        /// Runs the call outside the device's UI context (the test thread), as a background caller would.
        /// </summary>
        static T Run<T>(Func<Task<T>> call)
        {
            var ui = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // With no context captured, continuations run on pool threads, so blocking here
                // cannot deadlock.
                return call().GetAwaiter().GetResult();
            }
            finally
            {
                // Restored in finally, so the device context comes back even when the call throws.
                System.Threading.SynchronizationContext.SetSynchronizationContext(ui);
            }
        }

        /// <summary>
        /// Counts the course traces kept in the local table for one token, through a separate
        /// connection.
        /// </summary>
        static int KeptCourseStatuses(Guid token)
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            return db.ExecuteScalar<int>("SELECT COUNT(*) FROM UserCourseStatus WHERE Token = ?", token.ToString());
        }

        [Fact]
        public void ManagerDownloadTrainingAndCourseTrace()
        {
            using var phone = new Phone();
            var sync = new ManagerSyncService();
            // No timestamp gives the full download; a later timestamp gives one with no
            // notifications.
            var latest = (MobileManagerDownloadData)Run(() => sync.GetLatestTasksAsync(null, null)).Result;
            Assert.Equal(NotificationId, latest.Notifications.Single().NotificationId);
            Assert.Equal("Legionella awareness", latest.Training.Single().CourseName);
            Assert.Empty(((MobileManagerDownloadData)Run(() => sync.GetLatestTasksAsync("2026-12-12T09:00:00", null)).Result).Notifications);

            var course = Run(ManagerService.GetMyTrainingAsync).Result.Single();
            Assert.Equal(CourseToken, course.Token);
            Assert.False(Run(() => ManagerService.GetIsCourseComplete(course.CourseID)).Result);
            Assert.True(Run(() => ManagerService.SendCompletedCourseAsync(course.Token, course.CourseID, "cmi.core.lesson_status=passed")));
            Assert.True(Run(() => ManagerService.GetIsCourseComplete(course.CourseID)).Result);
            Assert.Contains("lesson_status=passed", phone.Store);
            // A trace the server accepted is not kept locally.
            Assert.Equal(0, KeptCourseStatuses(course.Token));
        }

        [Fact]
        public void CourseTraceIsKeptLocallyWhenTheServerIsUnreachableOrRefuses()
        {
            using var phone = new Phone();
            var unknown = Guid.NewGuid();
            // The server refuses an unknown token, so the send reports false and the trace is kept
            // for later.
            Assert.False(Run(() => ManagerService.SendCompletedCourseAsync(unknown, 1, "cmi.core.lesson_status=passed")));
            Assert.Equal(1, KeptCourseStatuses(unknown));

            // An unreachable e-learning address makes the send fail before anything reaches the
            // server, so the trace is kept and the store holds no lesson status.
            AppSettings.AppSpecificConfig.ElearningUrl = "http://127.0.0.1:9/";
            try
            {
                Assert.False(Run(() => ManagerService.SendCompletedCourseAsync(CourseToken, 1, "cmi.core.lesson_status=passed")));
            }
            finally
            {
                AppSettings.AppSpecificConfig.ElearningUrl = null;
            }
            Assert.Equal(1, KeptCourseStatuses(CourseToken));
            Assert.DoesNotContain("lesson_status", phone.Store);
        }

        [Fact]
        public void NotificationSystemAndRegistrationCalls()
        {
            using var phone = new Phone();
            Assert.Equal("New tasks issued", Run(() => NotificationService.GetNotification(NotificationId)).Result.Title);
            Assert.Equal("{\"TaskIDs\":[101,102,103]}", Run(() => NotificationService.GetNotificationAdditionaldata(NotificationId)).Result);
            var details = Run(() => NotificationService.GetNotificationContentDetails(new NotificationContentInfoParam { NotificationId = NotificationId })).Result;
            // The content is returned with its recipient placeholder still in place.
            Assert.StartsWith("Hello [__RECIPIENTNAME]", details.Content);
            Assert.False(Run(() => NotificationService.GetNotification(Guid.NewGuid())).Success);

            var token = new App_NotificationToken { Token = "push-1", CreatedDatetime = new DateTime(2026, 12, 1, 9, 30, 0), DeviceOs = "Android", DeviceVersion = "14", DeviceName = "Pixel" };
            Assert.Equal(1, Run(() => NotificationService.AddAppNotificationToken(token)).Result);
            // The token's date is sent in ISO form without an offset.
            Assert.Contains("\"CreatedDatetime\": \"2026-12-01T09:30:00\"", phone.Store);

            // Content from another server: the default API address is dead, the one passed is used.
            var apiUrl = AppSettings.AppSpecificConfig.ApiUrl;
            // With the default API address unreachable, GetCanConnectAsync fails, yet GetContent
            // works because it uses the base address passed to it.
            AppSettings.AppSpecificConfig.ApiUrl = "http://127.0.0.1:9/";
            try
            {
                Assert.False(Run(SystemService.GetCanConnectAsync).Success);
                Assert.Contains("TaskIDs", Run(() => NotificationService.GetContent("api/mobilemanager/getnotificationadditionaldata/" + NotificationId, phone.Url)).Result);
            }
            finally
            {
                AppSettings.AppSpecificConfig.ApiUrl = apiUrl;
            }

            Assert.True(Run(SystemService.GetCanConnectAsync).Result);
            Assert.Equal("Asset not found on site", Run(SystemService.GetRejectReasonsAsync).Result.Last().Description);
            Assert.Equal(new[] { "Email", "Phone" }, Run(SystemService.GetContactTypesAsync).Result.Select(c => c.Description));

            // For an email that never signed in, the error code depends on the configured app;
            // switching to LIMS gives the LIMS variant.
            Assert.Equal((int)ErrorCode.ACCNEVERBEENSIGNEDIN, Run(() => RegistrationService.ForgottenPasswordAsync("new@example.com")).ErrorCode);
            AppSettings.Initialize(new AppConfig { App = Apps.LIMS, DatabaseFileName = AppSettings.DatabaseFileName });
            try
            {
                Assert.Equal((int)ErrorCode.ACCNEVERBEENSIGNEDIN_LIMS, Run(() => RegistrationService.ForgottenPasswordAsync("new@example.com")).ErrorCode);
                Assert.True(Run(() => RegistrationService.ForgottenPasswordAsync("user@example.com")).Result);
            }
            finally
            {
                // Reinitialised as TaskManager with the same database file, so later tests keep
                // their data.
                AppSettings.Initialize(new AppConfig { App = Apps.TaskManager, DatabaseFileName = AppSettings.DatabaseFileName });
            }
        }

        /// <summary>
        /// Records the last activity the import asks the app to start through ISyncActivity.
        /// </summary>
        sealed class MainScreen : ISyncActivity
        {
            public ActivityList Started = ActivityList.Synchronisation;

            public void StartAct(Activity parentActivity, ActivityList activityToStart) => Started = activityToStart;
        }

        static void Await(Task task)
        {
            // Each wait lets queued UI work run, including the task's own continuations; GetResult
            // then rethrows any failure.
            while (!task.IsCompleted)
                Host.WaitIdle(TimeSpan.FromSeconds(10));
            task.GetAwaiter().GetResult();
        }

        [Fact]
        public void ExportZipsTheBackupAndImportRestoresIt()
        {
            using var phone = new Phone();
            Directory.CreateDirectory(Path.Combine(AppSettings.PicturesPath, "Task101"));
            File.WriteAllText(Path.Combine(AppSettings.PicturesPath, "Task101", "a.jpg"), "jpeg");
            File.WriteAllText(Path.Combine(AppSettings.PicturesPath, "notes.txt"), "text");
            Directory.CreateDirectory(AppSettings.LogFileDir);
            File.WriteAllText(Path.Combine(AppSettings.LogFileDir, "20261201.log"), "log");

            // Export leaves no backup folder behind and writes two zips beside it: one with the
            // database and logs, one with the pictures.
            Await(FileService.ExportData(Host.Top));
            Assert.False(Directory.Exists(AppSettings.DBBackupPath));
            Assert.Contains("Success", Host.Toasts);
            var parent = Path.GetDirectoryName(AppSettings.DBBackupPath);
            using (var zip = ZipFile.OpenRead(Path.Combine(parent, AppSettings.BackUpFileName)))
                Assert.Equal(new[] { "Eldavel.db", "Logs/20261201.log" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
            using (var zip = ZipFile.OpenRead(Path.Combine(parent, AppSettings.BackUpPicFileName)))
                Assert.Equal("Pictures/Task101/a.jpg", zip.Entries.Single().FullName);

            var main = new MainScreen();
            Util.Isync = main;
            // With no files in the backup folder, import asks for them, creates the folder with a
            // pictures subfolder and leaves the requested activity at Synchronisation.
            FileService.ImportData(Host.Top);
            Assert.Contains("Add files on this folder " + AppSettings.DBBackupPath, Host.Toasts);
            Assert.True(Directory.Exists(Path.Combine(AppSettings.DBBackupPath, AppSettings.PictureFileName)));
            Assert.Equal(ActivityList.Synchronisation, main.Started);

            ZipFile.ExtractToDirectory(Path.Combine(parent, AppSettings.BackUpFileName), AppSettings.DBBackupPath);
            // The second extraction overwrites, because the folder already exists from the first.
            ZipFile.ExtractToDirectory(Path.Combine(parent, AppSettings.BackUpPicFileName), AppSettings.DBBackupPath, true);
            using (var db = new SQLiteConnection(AppSettings.DbPath))
                db.Execute("DELETE FROM LocalUser");
            Directory.Delete(AppSettings.PicturesPath, true);
            FileService.ImportData(Host.Top);
            // A successful import asks for the main screen and restores both the pictures and the
            // signed-in user.
            Assert.Equal(ActivityList.Main, main.Started);
            Assert.Equal("jpeg", File.ReadAllText(Path.Combine(AppSettings.PicturesPath, "Task101", "a.jpg")));
            using (var db = new SQLiteConnection(AppSettings.DbPath))
                Assert.Equal("user@example.com", db.ExecuteScalar<string>("SELECT Email FROM LocalUser"));
        }

        static string Shown(DateTime from, DateTime? to = null)
        {
            // Full month name, day without padding and four-digit year, formatted with the current
            // culture; with an end date the two days are joined by " - ".
            static string Day(DateTime d) => $"{d:MMMM} {d.Day}, {d:yyyy}";
            return "txtDateRange TextView \"" + Day(from) + (to == null ? "" : " - " + Day(to.Value)) + "\"";
        }

        [Fact]
        public void DateRangeScreenAppliesEachRangeAndTheCustomOne()
        {
            using var phone = new Phone(signIn: false, start: "DateRangeListActivity");
            var today = DateTime.Today;
            var monthStart = new DateTime(today.Year, today.Month, 1);
            Assert.Contains(Shown(today), phone.Do("screen"));

            // Last 7 Days runs from six days ago to today inclusive; Last Month runs from the
            // first of the previous month to the day before this month's first.
            var expected = new[] { Shown(today), Shown(today.AddDays(-1)), Shown(today.AddDays(-6), today), Shown(today.AddDays(-29), today),
                Shown(monthStart, today), Shown(monthStart.AddMonths(-1), monthStart.AddDays(-1)) };
            string[] labels = { "Today", "Yesterday", "Last 7 Days", "Last 30 Days", "This Month", "Last Month" };
            for (int i = 0; i < expected.Length; i++)
            {
                phone.Do("tap txtDateRange");
                phone.Do("item lstDateRange " + i);
                Assert.Contains(expected[i], phone.Do("tap btnApply"));
                // After applying, the chosen label is shown in the list row that is followed by
                // the right arrow image.
                Assert.Matches(labels[i] + "\"\\s+#\\d+ imgRightArrow", phone.Do("tap imgDownArrow"));
                phone.Do("tap btnCancel");
            }

            phone.Do("tap imgCalendar");
            Assert.Contains("txtTitle TextView \"From Date\"", phone.Do("item lstDateRange 6"));
            Assert.Contains("\"To Date\"", phone.Do("date datepicker 2026-03-10"));
            // A to date earlier than the from date is refused with a dialog, and the same day is
            // then accepted.
            Assert.Contains("The to date cannot be before the from date", phone.Do("date datepicker 2026-03-09"));
            phone.Do("dialog positive");
            Assert.Contains(Shown(new DateTime(2026, 3, 10), new DateTime(2026, 3, 10)), phone.Do("date datepicker 2026-03-10"));

            phone.Do("tap txtDateRange");
            phone.Do("item lstDateRange 1");
            // Picking another range and cancelling keeps the custom range on screen.
            Assert.Contains(Shown(new DateTime(2026, 3, 10), new DateTime(2026, 3, 10)), phone.Do("tap btnCancel"));
        }

        [Fact]
        public void TwoChoiceControlReportsTheOptionAndItsRecommendation()
        {
            using var phone = new Phone(signIn: false, start: "DateRangeListActivity");
            var response = new ResponseItem
            {
                Options = new() { new Option { Text = "No", Value = "NO", Recommendation = "Flush the outlet weekly" }, new Option { Text = "Yes", Value = "YES" } },
                Validation = new Validation { Mandatory = true }
            };
            // The padded question is shown trimmed; the tag 203 is passed to every event.
            var control = new CustomRadioButton(Host.Top, " Is the outlet in regular use? ", response) { Tag = 203 };
            var events = new System.Collections.Generic.List<string>();
            control.OptionEvent += (tag, option) => events.Add(tag + "=" + option.Value);
            control.RecommendationsEvent += r => events.Add(r.Tag + ":" + r.Recommendation);
            Host.Top.SetContentView(control);
            // A mandatory question with nothing chosen is not valid.
            Assert.False(control.IsValidate);

            string screen = phone.Do("check rbtnPositive");
            Assert.Contains("txtQuestion TextView \"Is the outlet in regular use?\"", screen);
            // Each choice raises the option event and then a recommendation event, whose text is
            // empty for the option that has none.
            Assert.Equal(new[] { "203=YES", "203:" }, events);
            Assert.True(control.IsValidate);
            phone.Do("check rbtnNegative");
            Assert.Equal(new[] { "203=YES", "203:", "203=NO", "203:Flush the outlet weekly" }, events);

            control.ReadOnly = true;
            Assert.Contains("rbtnPositive RadioButton \"Yes\" [ ] disabled", phone.Do("check rbtnPositive"));
            // A read-only control ignores the tap and raises no events.
            Assert.Equal(4, events.Count);

            response.Validation.Mandatory = false;
            // When the question is not mandatory, it is valid without a choice.
            Assert.True(new CustomRadioButton(Host.Top, "Optional", response).IsValidate);
        }

        [Fact]
        public void LibraryExampleRunsAgainstTheServer()
        {
            using var phone = new Phone(signIn: false);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The sample program is loaded by assembly name and its entry point is called with
                // the server's base address and a working folder; Task.FromResult lets the
                // synchronous call go through Run so it runs with no synchronization context.
                var main = System.Reflection.Assembly.Load("LibraryExample").EntryPoint;
                Assert.Equal(0, Run(() => Task.FromResult(main.Invoke(null, new object[] { new[] { phone.Url + "/", Path.Combine(phone.Folder, "example") } }))));
            }
            finally
            {
                Console.SetOut(console);
            }
            // The sample prints one line per step; these check sign-in, the course trace send and
            // the count of traces kept locally.
            Assert.Contains("Signed in: Sam Taylor (person 1, organisation 10), stored: True", output.ToString());
            Assert.Contains("trace sent: True, complete True", output.ToString());
            Assert.Contains("Course traces kept locally: 1", output.ToString());
        }
    }
}
