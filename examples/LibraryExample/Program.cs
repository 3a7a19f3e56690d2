// The shared library called from a program: builds its database from the schema, signs in and makes
// data and service calls against the web API (the server stand-in), printing what comes back.
// dotnet run --project examples/LibraryExample -- http://127.0.0.1:5080/ /tmp/eldavel-example
using System;
using System.IO;
using System.Linq;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.Manager;

var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
// The personal folder, where AppSettings.DbPath lies, is the data folder of the platform stand-in.
StandIn.Host.DataDir = args.Length > 1 ? args[1] : "example-data";

AppSettings.Initialize(new AppConfig { App = Apps.TaskManager, DatabaseFileName = "Example.db" });
AppSettings.AppSpecificConfig = new ApplicationConfig { ApiUrl = url };
SQLitePCL.Batteries_V2.Init();
File.Delete(AppSettings.DbPath);
using (var db = new SQLite.SQLiteConnection(AppSettings.DbPath))
    SQLitePCL.raw.sqlite3_exec(db.Handle, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema", "schema.sql")));
Console.WriteLine($"Database {AppSettings.DbPath}: {DataService.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'")} tables");

var login = new UserLogin { Email = "user@example.com", Password = "password1" };
if (!(await AccountService.MobileLoginAsync(login)).Success || !(await AccountService.GetLoggedInUserAsync(login)).Success)
{
    Console.WriteLine("Sign-in failed: is the server stand-in running at " + url + "?");
    return 1;
}
var user = AccountData.GetLocalUser();
Console.WriteLine($"Signed in: {user.FullName} (person {user.PersonID}, organisation {user.OrgID}), stored: {AccountData.HasLocalUser()}");

Console.WriteLine("Reject reasons: " + string.Join(", ", (await SystemService.GetRejectReasonsAsync()).Result.Select(r => r.Description)));

var latest = (MobileManagerDownloadData)(await new ManagerSyncService().GetLatestTasksAsync(null, null)).Result;
Console.WriteLine("Notifications: " + string.Join(", ", latest.Notifications.Select(n => n.Title)));

foreach (var course in (await ManagerService.GetMyTrainingAsync()).Result)
{
    Console.WriteLine($"Course {course.CourseID} {course.CourseName}: complete {(await ManagerService.GetIsCourseComplete(course.CourseID)).Result}");
    Console.WriteLine($"  trace sent: {await ManagerService.SendCompletedCourseAsync(course.Token, course.CourseID, "cmi.core.lesson_status=passed")}, complete {(await ManagerService.GetIsCourseComplete(course.CourseID)).Result}");
}

// A trace the server refuses (an unknown token) is kept in the database to be sent later.
await ManagerService.SendCompletedCourseAsync(Guid.NewGuid(), 1, "cmi.core.lesson_status=passed");
Console.WriteLine("Course traces kept locally: " + DataService.ExecuteScalar<int>("SELECT COUNT(*) FROM UserCourseStatus"));

await AccountService.MobileLogoffAsync();
AccountData.RemoveLocalUser();
Console.WriteLine("Signed off");
return 0;
