using Android.App;
using Android.Widget;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// Toasts, alert and confirm boxes, progress dialogs and layout dialogs shown over an activity.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Receives the user's answer to a confirm box: true for the positive button.
        /// </summary>
        public delegate void ConformDailogDelegate(bool result);

        /// <summary>
        /// Starts the app's synchronisation or main screen; set by the app.
        /// </summary>
        public static ISyncActivity Isync { get; set; }

        public static void MessageBox(Activity activity, string message, ToastLength length)
        {
            Toast.MakeText(activity, message, length).Show();
        }

        /// <summary>
        /// A long toast: it stays in view when the activity finishes or starts another right after.
        /// </summary>
        public static void MessageBox(Activity activity, string message)
        {
            MessageBox(activity, message, ToastLength.Long);
        }

        /// <summary>
        /// An alert with an OK button; when cancelable, back or a tap outside also closes it.
        /// </summary>
        public static void MessageBox(Activity activity, string message, bool cancelable = true, string title = null)
        {
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(cancelable)
                .SetPositiveButton("OK", (sender, e) => { })
                .Show();
        }

        public static void MessageBox(Activity activity, string message, string title)
        {
            MessageBox(activity, message, true, title);
        }

        /// <summary>
        /// A confirm box: the positive button calls back with true, the negative one with false.
        /// </summary>
        public static void MessageBox(Activity activity, string message, ConformDailogDelegate callback, string positiveText = "YES", string negativeText = "NO", string title = null)
        {
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(positiveText, (sender, e) => callback(true))
                .SetNegativeButton(negativeText, (sender, e) => callback(false))
                .Show();
        }

        /// <summary>
        /// Builds a progress dialog that cannot be cancelled; the caller shows and hides it.
        /// </summary>
        public static ProgressDialog ShowProgressDialog(Activity activity, string message = null)
        {
            var progress = new ProgressDialog(activity);
            progress.SetMessage(message ?? "Please wait...");
            progress.SetCancelable(false);
            return progress;
        }

        /// <summary>
        /// A dialog holding the given layout; the caller finds its views, shows and dismisses it.
        /// </summary>
        public static Dialog DialogBox(Activity activity, int layoutResId)
        {
            var dialog = new Dialog(activity);
            dialog.SetContentView(layoutResId);
            return dialog;
        }
    }
}
