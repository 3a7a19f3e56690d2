// Stand-in for the Eldavel web API: every path the app's services call, answered from the JSON
// store file (accounts, tasks, reference lists, notifications, training) and the request.

using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using static StandIn.Store;

namespace StandIn
{
    public static class StubServer
    {
        // Values of Eldavel.Mobile.Shared.Models.ErrorCode.
        const int BADREQUEST = 851;
        const int ACCNOTFOUND = 854;
        static readonly int[] AccountCodes = { 854, 855, 856, 857 };
        static readonly int[] AccountCodesLims = { 11113, 11114, 11115, 11116 };

        const int STATUS_COMPLETED = 2;
        const int STATUS_COMPLETEDWITHNOACCESS = 3;
        const int COURSE_STARTED = 1;
        const int COURSE_PASSED = 2;
        const int COURSE_FAILED = 3;

        /// <summary>
        /// Starts the server on url with its state in dataFile; a missing dataFile is first copied
        /// from the sample store beside this assembly.
        /// </summary>
        public static WebApplication Start(string url, string dataFile)
        {
            if (!File.Exists(dataFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataFile)));
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StubServer).Assembly.Location), "sample-store.json"), dataFile);
            }

            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                await next();
                Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} {context.Response.StatusCode}");
            });
            Map(app, new Store(dataFile));
            app.Start();
            Console.WriteLine($"Eldavel API stand-in on {url}, store {Path.GetFullPath(dataFile)}");
            return app;
        }

        static void Map(WebApplication app, Store store)
        {
            // Account (contract 4)
            app.MapPost("api/account/mobilelogin", async (HttpRequest request) =>
            {
                var form = await Form(request);
                return store.Change(s => SignIn(s, form["Email"], form["Password"]));
            });
            app.MapGet("api/account/loggedinuser", (HttpRequest request) => store.Read(s => Signed(s, request, caller =>
                Results.Json(Copy(caller, "PersonID", "OrgID", "FullName", "Email")))));
            app.MapPost("api/account/mobilelogoff", (HttpRequest request) => store.Change(s => Signed(s, request, caller =>
            {
                var token = Token(request);
                List(s, "Sessions").Where(x => string.Equals(Text(x, "Token"), token, StringComparison.OrdinalIgnoreCase)).ToList().ForEach(x => List(s, "Sessions").Remove(x));
                return Results.Json(true);
            })));
            app.MapPost("api/registration/registerpasswordreset/{email}", (string email) => store.Change(s => PasswordReset(s, email, AccountCodes)));
            app.MapPost("api/registrationlims/limsregisterpasswordreset/{email}", (string email) => store.Change(s => PasswordReset(s, email, AccountCodesLims)));

            // System
            app.MapGet("api/system/canconnect", () => Results.Json(true));
            app.MapGet("api/system/rejectreasons", () => store.Read(s => Results.Json(List(s, "RejectReasons"))));
            app.MapGet("api/system/contacttypes", () => store.Read(s => Results.Json(List(s, "ContactTypes"))));

            // Tasks (TaskManager and MonitoringVisit share the same store)
            app.MapGet("api/task/NewTaskCount/{date?}", (string date, HttpRequest request) => BadDate(date) ? Error(BADREQUEST) : store.Read(s => Signed(s, request, caller =>
                Results.Json(List(s, "Tasks").Count(t => IsOpen(t, caller) && (Date(date) == null || Date(Text(t, "Assigned")) > Date(date)))))));
            app.MapPost("api/task/TaskManager/GetLatest/V1", (HttpRequest request) => GetLatest(store, request));
            app.MapPost("api/task/MonitoringVisit/GetLatest/V1", (HttpRequest request) => GetLatest(store, request));
            app.MapPost("api/task/TaskManager/SendCompleted/v1", (HttpRequest request) => SendCompleted(store, request));
            app.MapPost("api/task/MonitoringVisit/SendCompleted/V2", (HttpRequest request) => SendCompleted(store, request));

            // Manager
            app.MapPost("api/MobileManager/GetLatest", async (HttpRequest request) =>
            {
                string since = (await Form(request))["LastSyncDate"];
                return BadDate(since) ? Error(BADREQUEST) : store.Read(s => Signed(s, request, caller => Results.Json(new JsonObject
                {
                    ["Notifications"] = Clone(Notifications(s, caller).Where(n => Date(since) == null || Date(Text(n, "CreatedDatetime")) > Date(since))),
                    ["Training"] = Clone(Training(s, caller))
                })));
            });
            app.MapGet("api/mobilemanager/mytraining", (HttpRequest request) => store.Read(s => Signed(s, request, caller => Results.Json(Clone(Training(s, caller))))));
            app.MapGet("api/mobilemanager/getnotification/{id}", (string id, HttpRequest request) => store.Read(s => Signed(s, request, caller =>
                Notification(s, caller, id) is JsonNode n ? Results.Json(n) : Error(BADREQUEST, 404))));
            app.MapGet("api/mobilemanager/getnotificationadditionaldata/{id}", (string id, HttpRequest request) => store.Read(s => Signed(s, request, caller =>
                Notification(s, caller, id) is JsonNode n ? Results.Json(Text(n, "AdditionalData")) : Error(BADREQUEST, 404))));
            app.MapPost("api/mobilemanager/getnotificationcontentdetails", async (HttpRequest request) =>
            {
                var param = await Body(request);
                return store.Read(s => Signed(s, request, caller =>
                    Notification(s, caller, Text(param, "NotificationId")) is JsonNode n ? Results.Json(Copy(n, "NotificationId", "NotificationType", "Title", "Content")) : Error(BADREQUEST, 404)));
            });
            app.MapPost("api/mobilemanager/addappnotificationtoken", async (HttpRequest request) =>
            {
                var form = await Form(request);
                return store.Change(s => Signed(s, request, caller => AddNotificationToken(s, caller, form)));
            });

            // E-learning (the e-learning base URL may point at this server)
            app.MapGet("system/canconnect", () => Results.Json(true));
            app.MapPost("scorm/trace", async (HttpRequest request) =>
            {
                string data = (await Form(request))["data"];
                return store.Change(s => Trace(s, request.Headers.Authorization.ToString(), data));
            });
            app.MapGet("training/iscoursecomplete", (int personId, int courseId) => store.Read(s =>
                Results.Json(List(s, "Training").Any(t => Int(t, "PersonID") == personId && Int(t, "CourseID") == courseId && Int(t, "Status") == COURSE_PASSED))));
        }

        #region Accounts

        static IResult SignIn(JsonObject s, string email, string password)
        {
            var account = Account(s, email);
            if (account == null)
                return Error(ACCNOTFOUND, 401);
            var refused = Refusal(account, AccountCodes, false);
            if (refused != null)
                return Error(refused.Value, 403);
            if (Text(account, "Password") != password)
                return Error(ACCNOTFOUND, 401);

            var token = Guid.NewGuid().ToString();
            List(s, "Sessions").Add(new JsonObject { ["Token"] = token, ["PersonID"] = Int(account, "PersonID"), ["Created"] = Now() });
            account["LastSignIn"] = Now();
            return Results.Json(token);
        }

        static IResult PasswordReset(JsonObject s, string email, int[] codes)
        {
            var account = Account(s, email);
            if (account == null)
                return Error(codes[0]);
            var refused = Refusal(account, codes, true);
            if (refused != null)
                return Error(refused.Value);

            List(s, "PasswordResets").Add(new JsonObject { ["Email"] = Text(account, "Email"), ["Requested"] = Now() });
            return Results.Json(true);
        }

        /// <summary>
        /// codes holds the not-found, locked, retired and never-signed-in codes in that order.
        /// </summary>
        static int? Refusal(JsonNode account, int[] codes, bool needsSignIn)
        {
            switch (Text(account, "Status"))
            {
                case "Locked":
                    return codes[1];
                case "Retired":
                    return codes[2];
                default:
                    return needsSignIn && string.IsNullOrEmpty(Text(account, "LastSignIn")) ? codes[3] : null;
            }
        }

        static JsonNode Account(JsonObject s, string email) =>
            List(s, "Accounts").FirstOrDefault(a => !string.IsNullOrEmpty(email) && string.Equals(Text(a, "Email"), email.Trim(), StringComparison.OrdinalIgnoreCase));

        static string Token(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim().Trim('"') : null;
        }

        /// <summary>
        /// Runs action for the account signed in with the request's bearer token; without one the
        /// reply is 401 with ACCNOTFOUND.
        /// </summary>
        static IResult Signed(JsonObject s, HttpRequest request, Func<JsonNode, IResult> action)
        {
            var token = Token(request);
            var session = List(s, "Sessions").FirstOrDefault(x => token != null && string.Equals(Text(x, "Token"), token, StringComparison.OrdinalIgnoreCase));
            var caller = session == null ? null : Find(s, "Accounts", "PersonID", Int(session, "PersonID"));
            return caller == null ? Error(ACCNOTFOUND, 401) : action(caller);
        }

        #endregion

        #region Tasks

        static bool IsOpen(JsonNode task, JsonNode caller) => Int(task, "OrgID") == Int(caller, "OrgID") && !Flag(task, "Done");

        static async Task<IResult> GetLatest(Store store, HttpRequest request)
        {
            var form = await Form(request);
            string since = form["LastSyncDate"];
            if (BadDate(since))
                return Error(BADREQUEST);
            var held = new HashSet<int>();
            foreach (string id in form["TaskIDs"])
            {
                if (!int.TryParse(id, out var taskId))
                    return Error(BADREQUEST);
                held.Add(taskId);
            }
            return store.Read(s => Signed(s, request, caller => Results.Json(Download(s, caller, held))));
        }

        /// <summary>
        /// The caller's organisation's open tasks that it does not hold yet, with what the device
        /// stores beside them, and RemoveTasks for the held ids the store no longer assigns to it.
        /// </summary>
        static JsonObject Download(JsonObject s, JsonNode caller, HashSet<int> held)
        {
            var org = Int(caller, "OrgID");
            var open = List(s, "Tasks").Where(t => IsOpen(t, caller)).ToList();
            var tasks = open.Where(t => !held.Contains(Int(t, "TaskID") ?? 0)).ToList();
            var taskIds = tasks.Select(t => Int(t, "TaskID")).ToHashSet();
            var assetIds = tasks.Select(t => Int(t, "AssetID")).ToHashSet();
            var maps = List(s, "MapTaskObservations").Where(m => taskIds.Contains(Int(m, "TaskID"))).ToList();
            var observationIds = maps.Select(m => Int(m, "ObservationID")).ToHashSet();
            var openIds = open.Select(t => Int(t, "TaskID") ?? 0).ToHashSet();

            return new JsonObject
            {
                ["Tasks"] = new JsonArray(tasks.Select(t => (JsonNode)DownloadTask(s, t)).ToArray()),
                ["MapTaskObservations"] = Clone(maps),
                ["AssetAttributeValues"] = Clone(List(s, "AssetAttributeValues").Where(a => assetIds.Contains(Int(a, "AssetID")))),
                ["AssetObservation"] = new JsonArray(List(s, "AssetObservation").Where(o => observationIds.Contains(Int(o, "ObservationID"))).Select(Observation).ToArray()),
                ["OrgLookups"] = Clone(List(s, "Organisations").Where(o => Int(o, "OrgID") == org)),
                ["SysDocumentType"] = Clone(List(s, "SysDocumentType")),
                ["EntitySchematic"] = Clone(List(s, "EntitySchematic").Where(e => Int(e, "OrgID") == org)),
                ["NoAccessReason"] = Clone(List(s, "NoAccessReason")),
                ["AssetSpace"] = Clone(List(s, "AssetSpace").Where(a => Int(a, "OrgID") == org)),
                ["AssetSample"] = Clone(List(s, "AssetSample").Where(a => assetIds.Contains(Int(a, "AssetID")))),
                ["AssetType"] = Clone(List(s, "AssetType").Where(a => Int(a, "OrgID") == org)),
                ["AssetArea"] = Clone(List(s, "AssetArea").Where(a => Int(a, "OrgID") == org)),
                ["SysMatrixTypes"] = Clone(List(s, "SysMatrixTypes")),
                ["RemoveTasks"] = new JsonArray(held.Where(id => !openIds.Contains(id)).OrderBy(id => id).Select(id => (JsonNode)id).ToArray())
            };
        }

        /// <summary>
        /// A store task joined with its asset, the asset's building and the building's site, in
        /// the shape of DownloadLvmTask; the task's entity is its asset's entity.
        /// </summary>
        static JsonNode DownloadTask(JsonObject s, JsonNode task)
        {
            var asset = Find(s, "Assets", "AssetID", Int(task, "AssetID")).DeepClone().AsObject();
            var building = Find(s, "Buildings", "BuildingID", Int(asset, "BuildingID")).DeepClone().AsObject();
            building["Site"] = Find(s, "Sites", "SiteID", Int(building, "SiteID")).DeepClone();
            asset["Building"] = building;

            var result = Copy(task, "TaskID", "OrgID", "TaskStatusID", "Priority", "DueDate", "DueTime", "TaskTitle", "TaskDescription");
            result["EntityID"] = Int(asset, "EntityID");
            result["MappedAssetEntity"] = new JsonObject { ["EntityID"] = Int(asset, "EntityID"), ["AssetID"] = Int(asset, "AssetID"), ["Asset"] = asset };
            return result;
        }

        /// <summary>
        /// The store may hold ResponseList as a JSON object for readability; the device expects
        /// the JSON text.
        /// </summary>
        static JsonNode Observation(JsonNode observation)
        {
            var result = observation.DeepClone();
            if (result["ResponseList"] is JsonObject responseList)
                result["ResponseList"] = responseList.ToJsonString();
            return result;
        }

        /// <summary>
        /// Records the upload (one UploadLvmItem, or an array of them) and marks done the caller's
        /// tasks it completes: the task and its associated tasks, and the tasks of no-access
        /// attempts marked as final.
        /// </summary>
        static async Task<IResult> SendCompleted(Store store, HttpRequest request)
        {
            var upload = await Body(request);
            if (upload == null)
                return Error(BADREQUEST);
            return store.Change(s => Signed(s, request, caller =>
            {
                var org = Int(caller, "OrgID");
                foreach (var item in upload is JsonArray items ? items.ToList() : new List<JsonNode> { upload })
                {
                    if (item?["Task"] is JsonNode task)
                    {
                        foreach (var done in new[] { task }.Concat(task["AssociatedTasks"] as JsonArray ?? new JsonArray()))
                            MarkDone(s, org, Int(done, "TaskID"), STATUS_COMPLETED, Text(done, "Completed"));
                    }
                    foreach (var attempt in item?["Attempts"] as JsonArray ?? new JsonArray())
                    {
                        if (!Flag(attempt, "MarkNoAccess"))
                            continue;
                        foreach (var id in (Text(attempt, "Tag") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                            MarkDone(s, org, int.TryParse(id, out var taskId) ? taskId : null, STATUS_COMPLETEDWITHNOACCESS, Text(attempt, "TimeStamp"));
                    }
                }
                List(s, "Uploads").Add(new JsonObject { ["Received"] = Now(), ["Path"] = request.Path.ToString(), ["PersonID"] = Int(caller, "PersonID"), ["Upload"] = upload.DeepClone() });
                return Results.Json(true);
            }));
        }

        static void MarkDone(JsonObject s, int? org, int? taskId, int status, string completed)
        {
            var task = List(s, "Tasks").FirstOrDefault(t => Int(t, "TaskID") == taskId && Int(t, "OrgID") == org);
            if (task == null)
                return;
            task["Done"] = true;
            task["TaskStatusID"] = status;
            task["Completed"] = string.IsNullOrEmpty(completed) ? Now() : completed;
        }

        #endregion

        #region Manager and e-learning

        /// <summary>
        /// Notifications of the caller's organisation addressed to everyone (no PersonID) or to the
        /// caller.
        /// </summary>
        static IEnumerable<JsonNode> Notifications(JsonObject s, JsonNode caller) =>
            List(s, "Notifications").Where(n => Int(n, "OrgID") == Int(caller, "OrgID") && (Int(n, "PersonID") == null || Int(n, "PersonID") == Int(caller, "PersonID")));

        static JsonNode Notification(JsonObject s, JsonNode caller, string id) =>
            Notifications(s, caller).FirstOrDefault(n => Guid.TryParse(id, out var guid) && Guid.TryParse(Text(n, "NotificationId"), out var stored) && guid == stored);

        static IEnumerable<JsonNode> Training(JsonObject s, JsonNode caller) => List(s, "Training").Where(t => Int(t, "PersonID") == Int(caller, "PersonID"));

        /// <summary>
        /// Stores the device's notification token for the caller (a known token is updated) and
        /// answers its TokenID.
        /// </summary>
        static IResult AddNotificationToken(JsonObject s, JsonNode caller, IFormCollection form)
        {
            string token = form["NotificationToken"];
            if (string.IsNullOrEmpty(token))
                return Error(BADREQUEST);
            var tokens = List(s, "NotificationTokens");
            var entry = tokens.FirstOrDefault(t => Text(t, "NotificationToken") == token);
            if (entry == null)
            {
                entry = new JsonObject { ["TokenID"] = tokens.Select(t => Int(t, "TokenID") ?? 0).DefaultIfEmpty().Max() + 1 };
                tokens.Add(entry);
            }
            entry["PersonID"] = Int(caller, "PersonID");
            foreach (var name in new[] { "NotificationToken", "CreatedDatetime", "DeviceOs", "DeviceVersion", "DeviceName" })
                entry[name] = (string)form[name];
            return Results.Json(Int(entry, "TokenID"));
        }

        /// <summary>
        /// A SCORM trace comes with the course attempt's token as the Authorization value; it is
        /// kept, and the course status follows the lesson status the trace reports.
        /// </summary>
        static IResult Trace(JsonObject s, string authorization, string data)
        {
            var token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7) : authorization;
            var course = List(s, "Training").FirstOrDefault(t => Guid.TryParse(token.Trim(), out var guid) && Guid.TryParse(Text(t, "Token"), out var stored) && guid == stored);
            if (course == null || string.IsNullOrEmpty(data))
                return Error(BADREQUEST);

            List(s, "CourseTraces").Add(new JsonObject { ["Token"] = Text(course, "Token"), ["PersonID"] = Int(course, "PersonID"), ["CourseID"] = Int(course, "CourseID"), ["Data"] = data, ["Received"] = Now() });
            if (data.Contains("passed", StringComparison.OrdinalIgnoreCase) || data.Contains("completed", StringComparison.OrdinalIgnoreCase))
                course["Status"] = COURSE_PASSED;
            else if (data.Contains("failed", StringComparison.OrdinalIgnoreCase))
                course["Status"] = COURSE_FAILED;
            else if ((Int(course, "Status") ?? 0) < COURSE_STARTED)
                course["Status"] = COURSE_STARTED;
            return Results.Json(true);
        }

        #endregion

        #region Helpers

        static IResult Error(int code, int status = 400) => Results.Json(new JsonObject { ["ErrorCode"] = code }, statusCode: status);

        static async Task<IFormCollection> Form(HttpRequest request) => request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;

        static async Task<JsonNode> Body(HttpRequest request)
        {
            try
            {
                return Parse(await new StreamReader(request.Body).ReadToEndAsync());
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static bool BadDate(string text) => !string.IsNullOrWhiteSpace(text) && !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        static JsonNode Find(JsonObject s, string list, string key, int? id) => List(s, list).FirstOrDefault(x => id != null && Int(x, key) == id);

        static JsonArray Clone(IEnumerable<JsonNode> nodes) => new JsonArray(nodes.Select(n => n?.DeepClone()).ToArray());

        static JsonObject Copy(JsonNode node, params string[] names)
        {
            var result = new JsonObject();
            foreach (var name in names)
                result[name] = node[name]?.DeepClone();
            return result;
        }

        #endregion
    }
}
