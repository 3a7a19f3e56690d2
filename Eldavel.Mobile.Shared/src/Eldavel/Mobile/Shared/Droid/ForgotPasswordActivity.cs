/*
 * Drives a password-reset screen. OnCreate wires a reset button and two back links. The reset
 * handler checks the network, validates the typed email, then awaits
 * RegistrationService.ForgottenPasswordAsync behind a progress dialog. On success the form layout
 * is swapped for a confirmation layout; on failure the result's error code picks a message for the
 * Msgbox view. Both back links call Finish, which returns to whichever activity started this one.
 */
using System;
using System.Text.RegularExpressions;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Network;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// ConfigurationChanges lists Orientation, so the activity handles orientation changes itself
    /// instead of being recreated, and the screen is held in portrait.
    /// </summary>
    [Activity(Label = "Forgot Password", MainLauncher = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class ForgotPasswordActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ForgotPassword);

            Button btnSendMail = FindViewById<Button>(Resource.Id.btnResetPassword);
            TextView signInLink = FindViewById<TextView>(Resource.Id.linkSignIn);

            btnSendMail.Click += OnResetPasswordClick;

            TextView txtBackView = FindViewById<TextView>(Resource.Id.txtBack);
            // Linkify marks any URLs, email addresses or phone numbers in the back text as links;
            // the Click handler attached next is what finishes the activity.
            Linkify.AddLinks(txtBackView, MatchOptions.All);
            txtBackView.Click += OnBackClick;

            signInLink.Click += BtnSignIn_Click;
        }

        private void BtnSignIn_Click(object sender, System.EventArgs e)
        {
            this.Finish();
        }

        public void OnBackClick(object sender, EventArgs e)
        {
            Finish();
        }

        public async void OnResetPasswordClick(object sender, EventArgs e)
        {
            // The network check runs first, so an offline tap shows a long toast and touches none
            // of the form views.
            if (AppSettings.SyncSettings.DeviceNetwork.GetNetworkState() == NetworkState.NoNetwork)
            {
                Util.MessageBox(this, Constants.ALERT_CANNOTSENDFORGOTTENPASS, ToastLength.Long);
                return;
            }

            TextView msgbox = FindViewById<TextView>(Resource.Id.Msgbox);
            EditText email = FindViewById<EditText>(Resource.Id.txtUsername);
            TextView confirmMessage = FindViewById<TextView>(Resource.Id.ConfirmMessage);

            // Clearing the previous message first means each tap shows only the outcome of this
            // attempt.
            msgbox.Text = string.Empty;

            // CurrentFocus is null when no view holds focus, so the keyboard is hidden only when
            // there is a focused window token to pass.
            if (CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }

            // IsNullOrWhiteSpace rejects input made only of spaces, unlike the IsNullOrEmpty check
            // on the login screen.
            if (string.IsNullOrWhiteSpace(email.Text))
            {
                msgbox.SetTextColor(Android.Graphics.Color.ParseColor(Constants.RAG_REDCOLOR));
                msgbox.Text = Constants.MSG_ENTEREMAILADDRESS;
                return;
            }
            var matchemail = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$").Match(email.Text);

            if (!matchemail.Success)
            {
                msgbox.SetTextColor(Android.Graphics.Color.ParseColor(Constants.RAG_REDCOLOR));
                msgbox.Text = Constants.MSG_INVALIDEMAILADDRESS;
                return;
            }

            // The dialog is hidden on every path that returns from the awaited call, including the
            // default branch below.
            ProgressDialog progress = Util.ShowProgressDialog(this);
            progress.Show();
            var result = await RegistrationService.ForgottenPasswordAsync(email.Text);
            if (result.Success == true)
            {

                // Hiding the form and showing the confirmation layout changes the screen content
                // in place instead of navigating; the email box is cleared even though it is no
                // longer visible.
                FindViewById<LinearLayout>(Resource.Id.layoutforgetpwd).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.layoutConfirmMessage).Visibility = ViewStates.Visible;
                confirmMessage.Text = Constants.MSG_RESETMAILADDRESS;
                email.Text = string.Empty;
            }
            else
            {
                // The red colour is set before the switch, so it applies even when the default
                // branch leaves the message empty.
                msgbox.SetTextColor(Android.Graphics.Color.ParseColor(Constants.RAG_REDCOLOR));
                switch ((ErrorCode)result.ErrorCode)
                {
                    // These four codes share one could-not-send message.
                    case ErrorCode.BADREQUEST:
                    case ErrorCode.EXCEPTION:
                    case ErrorCode.WEBREQUESTFAILED:
                    case ErrorCode.ACCCOULDNOTSEND:
                        msgbox.Text = Constants.ERR_ACCCOULDNOTSEND;
                        break;
                    case ErrorCode.ACCNOTFOUND:
                        msgbox.Text = Constants.ERR_ACCNOTFOUND;
                        break;
                    case ErrorCode.ACCLOCKED:
                        msgbox.Text = Constants.ERR_ACCLOCKED;
                        break;
                    case ErrorCode.ACCRETIRED:
                        msgbox.Text = Constants.ERR_ACCRETIRED;
                        break;
                    case ErrorCode.ACCNEVERBEENSIGNEDIN:
                        msgbox.Text = Constants.ERR_ACCNEVERBEENSIGNEDIN;
                        break;
                    // Any other code hides the dialog and leaves Msgbox empty, so the user sees no
                    // error text.
                    default:
                        progress.Hide();
                        return;
                }
            }
            progress.Hide();

        }
    }
}
