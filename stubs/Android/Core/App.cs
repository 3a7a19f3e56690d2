// Stand-in for the Android platform (Mono.Android): Android.App - activities (run by StandIn.Host), the
// action bar, dialogs, pickers and dialog fragments.
using System;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        /// <summary>
        /// The device starts the activity that has this set.
        /// </summary>
        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    public class Application : Context
    {
        static readonly Application Instance = new Application();

        public static Context Context => Instance;
    }

    public class Activity : Context
    {
        readonly DecorFrame _decor;
        ActionBar _actionBar;
        string _title;

        public Activity()
        {
            _decor = new DecorFrame(this, Android.Resource.Id.Content, () => WindowAdded);
        }

        /// <summary>
        /// The intent the activity was started with.
        /// </summary>
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal bool Started { get; private set; }

        internal bool Resumed { get; private set; }

        internal bool Destroyed { get; private set; }

        /// <summary>
        /// The window is added after the first resume and removed when the activity is destroyed.
        /// </summary>
        internal bool WindowAdded { get; private set; }

        /// <summary>
        /// The [Activity] Label until set.
        /// </summary>
        public string Title
        {
            // With no Label the type's name is shown here; Android falls back to the application's
            // label instead.
            get => _title ?? GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? GetType().Name;
            set => _title = value;
        }

        /// <summary>
        /// Never null here; Android gives null when the activity's theme has no action bar.
        /// </summary>
        public ActionBar ActionBar => _actionBar ?? (_actionBar = new ActionBar(this, () => WindowAdded));

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        /// <summary>
        /// A new manager on each read, holding only the activity; Android's Activity returns the
        /// same FragmentManager every time.
        /// </summary>
        public FragmentManager FragmentManager => new FragmentManager(this);

        /// <summary>
        /// No view holds the keyboard focus here.
        /// </summary>
        public View CurrentFocus => null;

        public string LocalClassName => GetType().FullName;

        public void SetContentView(int layoutResID)
        {
            _decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, _decor, true);
        }

        public void SetContentView(View view)
        {
            _decor.RemoveAllViews();
            _decor.AddView(view);
        }

        /// <summary>
        /// Searches the window: the content (whose parent has the id Android.Resource.Id.Content), then the action bar.
        /// </summary>
        public View FindViewById(int id) => _decor.FindViewById(id) ?? _actionBar?.Bar.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            StandIn.Host.StartFor(intent, this, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>
        /// Closes the activity a moment later (the method returns); a caller that asked for a result gets it.
        /// </summary>
        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            StandIn.Host.Finished(this);
        }

        public void RunOnUiThread(Action action)
        {
            StandIn.Host.RunOnUiThread(action);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// Feature 0 is the options menu, whose items go to OnOptionsItemSelected.
        /// </summary>
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => featureId == 0 && item != null && OnOptionsItemSelected(item);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        internal void PerformCreate()
        {
            // savedInstanceState is always null here, even when an activity starts again. Android
            // passes the Bundle it saved when it recreates an activity.
            OnCreate(null);
        }

        internal void PerformStart()
        {
            Started = true;
            OnStart();
        }

        internal void PerformResume()
        {
            Resumed = true;
            OnResume();
            WindowAdded = true;
        }

        internal void PerformPause()
        {
            Resumed = false;
            OnPause();
        }

        internal void PerformStop()
        {
            Started = false;
            OnStop();
        }

        internal void PerformDestroy()
        {
            Destroyed = true;
            WindowAdded = false;
            OnDestroy();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    [Flags]
    public enum ActionBarDisplayOptions
    {
        ShowHome = 2,
        HomeAsUp = 4,
        ShowTitle = 8,
        ShowCustom = 16
    }

    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Context context, Func<bool> attached)
        {
            Bar = new DecorFrame(context, -1, attached);
        }

        internal DecorFrame Bar { get; }

        public ActionBarDisplayOptions DisplayOptions { get; set; } = ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowTitle;

        /// <summary>
        /// Shown in the bar when DisplayOptions has ShowCustom.
        /// </summary>
        public View CustomView => Bar.GetChildAt(0);

        public void SetCustomView(View view)
        {
            Bar.RemoveAllViews();
            Bar.AddView(view);
        }
    }

    /// <summary>
    /// Shown, it is StandIn.Host.CurrentDialog while its activity is on top.
    /// </summary>
    public class Dialog : Java.Lang.Object
    {
        readonly DecorFrame _decor;

        public Dialog(Context context)
        {
            Context = context;
            _decor = new DecorFrame(context, Android.Resource.Id.Content, () => IsShowing);
        }

        public Context Context { get; }

        /// <summary>
        /// Back closes a cancelable dialog.
        /// </summary>
        internal bool Cancelable { get; private set; } = true;

        public bool IsShowing { get; private set; }

        public void SetContentView(int layoutResID)
        {
            _decor.RemoveAllViews();
            new LayoutInflater(Context).Inflate(layoutResID, _decor, true);
        }

        /// <summary>
        /// Internal here, so app code cannot call it, while Android's Dialog offers
        /// SetContentView(View) publicly.
        /// </summary>
        internal void SetContentView(View view)
        {
            _decor.RemoveAllViews();
            _decor.AddView(view);
        }

        public View FindViewById(int id) => _decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void Show()
        {
            IsShowing = true;
            StandIn.Host.ShowDialog(this);
        }

        public void Hide()
        {
            IsShowing = false;
            StandIn.Host.HideDialog(this);
        }

        public void Dismiss()
        {
            // Same as Hide here. Android's Dismiss also removes the dialog for good and raises its
            // dismiss listener, while Hide only makes it invisible.
            Hide();
        }
    }

    /// <summary>
    /// Its views: a title (Android.Resource.Id.Title), a message (Android.Resource.Id.Message), its body and the
    /// buttons (GetButton); a button press runs the handler, then closes the dialog.
    /// </summary>
    public class AlertDialog : Dialog
    {
        readonly TextView _title;
        readonly TextView _message;
        readonly LinearLayout _body;
        readonly LinearLayout _buttons;

        protected AlertDialog(Context context) : base(context)
        {
            var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _title = new TextView(context) { Id = Android.Resource.Id.Title, Visibility = ViewStates.Gone };
            _message = new TextView(context) { Id = Android.Resource.Id.Message, Visibility = ViewStates.Gone };
            _body = new LinearLayout(context);
            _buttons = new LinearLayout(context);
            root.AddView(_title);
            root.AddView(_message);
            root.AddView(_body);
            root.AddView(_buttons);
            SetContentView(root);
        }

        public void SetTitle(string title)
        {
            _title.Text = title;
            _title.Visibility = title == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetMessage(string message)
        {
            _message.Text = message;
            _message.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// The button for DialogButtonType.Positive (-1) or Negative (-2); null when the dialog has none.
        /// </summary>
        public Button GetButton(int whichButton) => _buttons.FindViewById<Button>(whichButton == (int)DialogButtonType.Positive ? Android.Resource.Id.Button1 : whichButton == (int)DialogButtonType.Negative ? Android.Resource.Id.Button2 : -1);

        internal void AddBody(View view)
        {
            _body.AddView(view);
        }

        internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Id = which == DialogButtonType.Positive ? Android.Resource.Id.Button1 : Android.Resource.Id.Button2, Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs());
                Dismiss();
            };
            _buttons.AddView(button);
        }

        public class Builder
        {
            readonly Context _context;
            string _title;
            string _message;
            bool _cancelable = true;
            (string Text, EventHandler<DialogClickEventArgs> Handler)? _positive;
            (string Text, EventHandler<DialogClickEventArgs> Handler)? _negative;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _positive = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _negative = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                dialog.SetTitle(_title);
                dialog.SetMessage(_message);
                dialog.SetCancelable(_cancelable);
                if (_negative.HasValue)
                {
                    dialog.SetButton(DialogButtonType.Negative, _negative.Value.Text, _negative.Value.Handler);
                }
                if (_positive.HasValue)
                {
                    dialog.SetButton(DialogButtonType.Positive, _positive.Value.Text, _positive.Value.Handler);
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        /// <summary>
        /// No progress indicator is added, so this shows only a title, a message and buttons.
        /// Android's ProgressDialog draws a spinning or horizontal progress bar.
        /// </summary>
        public ProgressDialog(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// OK hands the date of its DatePicker to the callback.
    /// </summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            AddBody(DatePicker);
            SetButton(DialogButtonType.Negative, "Cancel", null);
            SetButton(DialogButtonType.Positive, "OK", (sender, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.DateTime)));
        }

        public DatePicker DatePicker { get; }

        public class DateSetEventArgs : EventArgs
        {
            internal DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }

    /// <summary>
    /// OK hands the hour and minute of its TimePicker to the callback.
    /// </summary>
    public class TimePickerDialog : AlertDialog
    {
        readonly TimePicker _picker;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            // is24HourView is ignored; Android uses it to pick a 24-hour or AM/PM clock.
            _picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            AddBody(_picker);
            SetButton(DialogButtonType.Negative, "Cancel", null);
            SetButton(DialogButtonType.Positive, "OK", (sender, e) => callBack?.Invoke(this, new TimeSetEventArgs(_picker.Hour, _picker.Minute)));
        }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            _picker.Hour = hourOfDay;
            _picker.Minute = minuteOfHour;
        }

        public class TimeSetEventArgs : EventArgs
        {
            internal TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// A moment later (as a fragment transaction commits) creates the dialog and shows it.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            // tag is ignored; Android records it so the fragment can be found again through
            // FindFragmentByTag.
            StandIn.Host.Post(() =>
            {
                Activity = manager.Activity;
                OnCreateDialog(null).Show();
            });
        }
    }
}
