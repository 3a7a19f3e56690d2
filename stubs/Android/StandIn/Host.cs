// Stand-in for the Android platform (Mono.Android): the phone's system side - the activity stack, the one UI
// thread (a single-threaded SynchronizationContext), shown dialogs, menus and toasts - driven by the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Host
    {
        static readonly UiContext Ui = new UiContext();
        static readonly List<Activity> Activities = new List<Activity>();
        static readonly List<Dialog> Dialogs = new List<Dialog>();
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
        static string _dataDir;

        /// <summary>
        /// The folder holding the app's Resources/ and Assets/.
        /// </summary>
        public static string AppDir { get; set; } = AppContext.BaseDirectory;

        /// <summary>
        /// The device's data folder (default ./data): external files dirs (files/TYPE) and the personal
        /// folder (Documents) are under it. Setting it also points HOME at it, so that
        /// System.Environment.GetFolderPath(SpecialFolder.Personal) is DataDir/Documents.
        /// </summary>
        public static string DataDir
        {
            get => _dataDir ?? (DataDir = "data");
            set
            {
                _dataDir = Path.GetFullPath(value);
                Directory.CreateDirectory(Path.Combine(_dataDir, "Documents"));
                System.Environment.SetEnvironmentVariable("HOME", _dataDir);
            }
        }

        public static Activity Top => Activities.Count == 0 ? null : Activities[Activities.Count - 1];

        public static IReadOnlyList<Activity> Stack => Activities.AsReadOnly();

        /// <summary>
        /// The last shown dialog of the top activity (or of the application).
        /// </summary>
        public static Dialog CurrentDialog => Dialogs.LastOrDefault(d => !(d.Context is Activity owner) || owner == Top);

        /// <summary>
        /// The open popup menu; choose an item with PerformIdentifierAction(itemId, MenuPerformFlags.None).
        /// </summary>
        public static IMenu CurrentMenu { get; private set; }

        /// <summary>
        /// Texts of the toasts shown, oldest first (the device clears it).
        /// </summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>
        /// The action of the last system screen opened (e.g. Settings.ActionLocationSourceSettings).
        /// </summary>
        public static string LastSystemScreen { get; private set; }

        /// <summary>
        /// Exceptions that escaped the app's code on the UI thread (a phone would stop the app).
        /// </summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>
        /// Starts the activity as a launcher intent would, then runs the UI thread until idle.
        /// </summary>
        public static void Start(Type activityType, Intent intent = null)
        {
            _ = DataDir;
            Post(() => Launch(activityType, intent ?? new Intent(), null, -1));
            RunUntilIdle();
        }

        /// <summary>
        /// The back key: closes the open menu, else cancels a cancelable dialog (a dialog that is not cancelable
        /// ignores it), else runs OnBackPressed of the top activity; then runs the UI thread until idle.
        /// </summary>
        public static void Back()
        {
            Post(() =>
            {
                Dialog dialog = CurrentDialog;
                if (CurrentMenu != null)
                {
                    CurrentMenu = null;
                }
                else if (dialog != null)
                {
                    if (dialog.Cancelable)
                    {
                        dialog.Dismiss();
                    }
                }
                else
                {
                    Top?.OnBackPressed();
                }
            });
            RunUntilIdle();
        }

        /// <summary>
        /// Makes the calling thread the UI thread and runs the posted work until none is left.
        /// </summary>
        public static void RunUntilIdle()
        {
            Ui.Install();
            while (Ui.RunOne())
            {
            }
        }

        /// <summary>
        /// Runs the UI thread until no work is posted or queued on the thread pool, no async handler of the app is
        /// still running, and this has held for 200 ms (background tasks post back on the UI thread). False when the
        /// timeout passes first.
        /// </summary>
        public static bool WaitIdle(TimeSpan timeout)
        {
            Ui.Install();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            TimeSpan quietSince = TimeSpan.Zero;
            while (true)
            {
                bool ran = false;
                while (Ui.RunOne())
                {
                    ran = true;
                }
                if (ran || Ui.Operations > 0 || ThreadPool.PendingWorkItemCount > 0)
                {
                    quietSince = watch.Elapsed;
                }
                else if (watch.Elapsed - quietSince >= Quiet)
                {
                    return true;
                }
                if (watch.Elapsed >= timeout)
                {
                    return false;
                }
                Ui.WaitForWork(20);
            }
        }

        /// <summary>
        /// Forgets all activities, dialogs, menus, toasts, errors, posted work and the device state.
        /// </summary>
        public static void Reset()
        {
            Activities.Clear();
            Dialogs.Clear();
            CurrentMenu = null;
            Toasts.Clear();
            Errors.Clear();
            LastSystemScreen = null;
            Ui.Clear();
            BarcodeScanner.Reset();
            DeviceState.Reset();
        }

        internal static void Post(Action action)
        {
            Ui.Post(_ => action(), null);
        }

        internal static void RunOnUiThread(Action action)
        {
            if (Ui.IsUiThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        /// <summary>
        /// Whether the device has something that answers the intent.
        /// </summary>
        internal static bool CanResolve(Intent intent)
        {
            if (intent.Component != null)
            {
                return typeof(Activity).IsAssignableFrom(intent.Component) && !intent.Component.IsAbstract;
            }
            return intent.Action == MediaStore.ActionImageCapture || intent.Action == Settings.ActionLocationSourceSettings;
        }

        /// <summary>
        /// StartActivity / StartActivityForResult (requestCode -1 = no result): throws when nothing answers the
        /// intent; otherwise the activity starts a moment later.
        /// </summary>
        internal static void StartFor(Intent intent, Activity caller, int requestCode)
        {
            if (!CanResolve(intent))
            {
                throw new ActivityNotFoundException("No Activity found to handle Intent { " + (intent.Component?.FullName ?? intent.Action) + " }");
            }
            Post(() =>
            {
                if (intent.Component != null)
                {
                    Launch(intent.Component, intent, caller, requestCode);
                }
                else if (intent.Action == MediaStore.ActionImageCapture)
                {
                    Capture(intent, caller, requestCode);
                }
                else
                {
                    LastSystemScreen = intent.Action;
                    Launch(typeof(SystemScreen), intent, caller, requestCode);
                }
            });
        }

        static void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            Activity previous = Top;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            CurrentMenu = null;
            if (previous != null && previous.Resumed)
            {
                previous.PerformPause();
            }
            Activities.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
            }
            if (!activity.IsFinishing)
            {
                activity.PerformResume();
                if (previous != null && previous.Started)
                {
                    previous.PerformStop();
                }
            }
        }

        /// <summary>
        /// The camera app: takes a picture into the ExtraOutput file and answers Ok (Canceled without one).
        /// </summary>
        static void Capture(Intent intent, Activity caller, int requestCode)
        {
            bool onTop = caller != null && caller == Top && caller.Resumed;
            if (onTop)
            {
                caller.PerformPause();
            }
            Result result = Result.Canceled;
            if (intent.GetExtra(MediaStore.ExtraOutput) is Android.Net.Uri output)
            {
                Camera.TakePicture(output.Path);
                result = Result.Ok;
            }
            if (caller != null && requestCode >= 0 && !caller.Destroyed)
            {
                caller.PerformActivityResult(requestCode, result, null);
            }
            if (onTop)
            {
                caller.PerformResume();
            }
        }

        /// <summary>
        /// A moment after Finish: removes the activity and its dialogs, hands its result to the caller, and
        /// resumes the activity below.
        /// </summary>
        internal static void Finished(Activity activity)
        {
            Post(() =>
            {
                bool wasTop = activity == Top;
                Activities.Remove(activity);
                Dialogs.RemoveAll(d => d.Context == activity);
                if (wasTop)
                {
                    CurrentMenu = null;
                }
                if (activity.Resumed)
                {
                    activity.PerformPause();
                }
                Activity top = Top;
                if (wasTop && top != null && !top.Started)
                {
                    top.PerformStart();
                }
                if (activity.Caller != null && activity.RequestCode >= 0 && !activity.Caller.Destroyed)
                {
                    activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                }
                if (wasTop && top != null && !top.Resumed)
                {
                    top.PerformResume();
                }
                if (activity.Started)
                {
                    activity.PerformStop();
                }
                activity.PerformDestroy();
            });
        }

        internal static void ShowDialog(Dialog dialog)
        {
            Dialogs.Remove(dialog);
            Dialogs.Add(dialog);
        }

        internal static void HideDialog(Dialog dialog)
        {
            Dialogs.Remove(dialog);
        }

        internal static void ShowMenu(IMenu menu)
        {
            CurrentMenu = menu;
        }

        internal static void CloseMenu(IMenu menu)
        {
            if (CurrentMenu == menu)
            {
                CurrentMenu = null;
            }
        }

        internal static void Report(Exception exception)
        {
            lock (Errors)
            {
                Errors.Add(exception);
            }
            Console.Error.WriteLine("Unhandled exception on the UI thread: " + exception);
        }

        /// <summary>
        /// The one UI thread's queue. Async void methods of the app count as running work until they end.
        /// </summary>
        sealed class UiContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
            int _threadId = -1;
            int _operations;

            internal int Operations => Volatile.Read(ref _operations);

            internal bool IsUiThread => System.Environment.CurrentManagedThreadId == _threadId;

            internal void Install()
            {
                _threadId = System.Environment.CurrentManagedThreadId;
                SetSynchronizationContext(this);
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_queue)
                {
                    _queue.Enqueue((d, state));
                    Monitor.PulseAll(_queue);
                }
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUiThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    Post(_ =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception exception)
                        {
                            error = exception;
                        }
                        done.Set();
                    }, null);
                    done.Wait();
                    if (error != null)
                    {
                        ExceptionDispatchInfo.Capture(error).Throw();
                    }
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted()
            {
                Interlocked.Increment(ref _operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref _operations);
                lock (_queue)
                {
                    Monitor.PulseAll(_queue);
                }
            }

            /// <summary>
            /// Runs the oldest posted work; false when there is none.
            /// </summary>
            internal bool RunOne()
            {
                (SendOrPostCallback Callback, object State) work;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        return false;
                    }
                    work = _queue.Dequeue();
                }
                try
                {
                    work.Callback(work.State);
                }
                catch (Exception exception)
                {
                    Report(exception);
                }
                return true;
            }

            internal void WaitForWork(int milliseconds)
            {
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        Monitor.Wait(_queue, milliseconds);
                    }
                }
            }

            internal void Clear()
            {
                lock (_queue)
                {
                    _queue.Clear();
                }
                Volatile.Write(ref _operations, 0);
            }
        }
    }

    /// <summary>
    /// A system screen (location settings): shows its action until back.
    /// </summary>
    internal sealed class SystemScreen : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "System settings";
            SetContentView(new TextView(this) { Text = Intent.Action });
        }
    }

    /// <summary>
    /// A drawable resource (the art itself is not drawn here).
    /// </summary>
    internal sealed class ResourceDrawable : Android.Graphics.Drawables.Drawable
    {
        internal ResourceDrawable(int id)
        {
            if (Layouts.Name(id) == null)
            {
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
        }
    }
}
