/*
 * Handles sign-in. OnLoginClick checks the network and requires both fields. It then awaits
 * AccountService.MobileLoginAsync and, only if that succeeds, AccountService.GetLoggedInUserAsync
 * with the same credentials. When both succeed it may start a sync, sets Result.Ok and finishes;
 * any failure leaves a red message in Msgbox. Repeated taps on the logo reveal the DebugInfo text
 * in an App Info dialog, and the back button is swallowed.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Eldavel.Mobile.Shared.Api;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Network;
using Eldavel.Mobile.Shared.Sync;

namespace Eldavel.Mobile.Shared.Droid
{
    [Activity(Label = "Zallazo Manager", MainLauncher = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginActivity : Activity
    {
        /// <summary>
        /// Counts logo taps for Logo_Click; it is reset only when the debug dialog is shown.
        /// </summary>
        int clickCount = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Login);

            Button btnLogin = FindViewById<Button>(Resource.Id.Login);
            ImageView btnLogoClick = FindViewById<ImageView>(Resource.Id.Logo);
            TextView txtForgetPassword = FindViewById<TextView>(Resource.Id.ForgotPassword);
            Linkify.AddLinks(txtForgetPassword, MatchOptions.All);
            
            btnLogin.Click += OnLoginClick;
            btnLogoClick.Click += Logo_Click;
            txtForgetPassword.Click += OnForgottenPasswordClick;
        }

        void Logo_Click(object sender, EventArgs e)
        {
            // A short toast fires when the count equals MAGICNUMBER_FOUR and the DebugInfo dialog
            // when it equals MAGICNUMBER_FIVE. The reset to zero after the dialog lets the
            // sequence start again.
            clickCount++;
            if (clickCount == Constants.MAGICNUMBER_FOUR)
            {
                Util.MessageBox(this, Constants.ALERT_ONEMORECLICK, ToastLength.Short);
            }
            if (clickCount == Constants.MAGICNUMBER_FIVE)
            {
                Util.MessageBox(this, AppSettings.DebugInfo,false,"App Info");
                clickCount = 0;
            }
        }
        /// <summary>
        /// An empty override swallows the back button, so back does not leave this screen; the path
        /// in this class that finishes it is a successful login.
        /// </summary>
        public override void OnBackPressed() { }

        public void OnForgottenPasswordClick(object sender, EventArgs e)
        {
            // Started with StartActivity, not for a result; the back links on that screen call
            // Finish, which returns here.
            StartActivity(typeof(ForgotPasswordActivity));
        }

        public async void OnLoginClick(object sender, EventArgs e)
        {
            if (AppSettings.SyncSettings.DeviceNetwork.GetNetworkState() == NetworkState.NoNetwork)
            {
                Util.MessageBox(this, Constants.ALERT_CANNOTSIGNIN, ToastLength.Long);
                return;
            }

            EditText username = FindViewById<EditText>(Resource.Id.Username);
            EditText password = FindViewById<EditText>(Resource.Id.Password);
            TextView msgbox = FindViewById<TextView>(Resource.Id.Msgbox);
            
            msgbox.Text = string.Empty;

            if (CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }

            // IsNullOrEmpty lets fields made only of spaces through, and they reach the service
            // unchanged.
            if (string.IsNullOrEmpty(username.Text) || string.IsNullOrEmpty(password.Text))
            {
                msgbox.SetTextColor(Color.ParseColor(Constants.RAG_REDCOLOR));
                msgbox.Text = Constants.VALIDATION_COMPLETEEMAILANDPWD;
                return;
            }

            ProgressDialog progress = Util.ShowProgressDialog(this);
            progress.Show();

            // Credentials are sent exactly as typed, without trimming.
            UserLogin userLogin = new UserLogin { Email = username.Text, Password = password.Text };

            var result = await AccountService.MobileLoginAsync(userLogin);
            if (result.Success == true)
            {
                // The second call reuses the same UserLogin. Its failure shows a general login
                // error rather than the invalid-credentials text.
                var getLoginResult = await AccountService.GetLoggedInUserAsync(userLogin);
                if (getLoginResult.Success == true)
                {
                    // RunSynchronizeAsync is called without await, so SetResult and Finish run
                    // without waiting on what it returns.
                    if (AppSettings.SyncSettings.AutoSync)
                        SyncService.Instance.RunSynchronizeAsync();

                    // Result.Ok is reported to the activity that started this one for a result, if
                    // any.
                    SetResult(Result.Ok);
                    Finish();
                }
                else
                {
                    msgbox.SetTextColor(Color.ParseColor(Constants.RAG_REDCOLOR));
                    msgbox.Text = Constants.ALERT_ERRORDURINGLOGIN;
                }
            }
            else
            {
                msgbox.SetTextColor(Color.ParseColor(Constants.RAG_REDCOLOR));
                msgbox.Text = Constants.ALERT_INVALIDEMAILANDPWD; 
            }

            // Reached on every outcome once the calls return, including success after Finish has
            // been requested.
            progress.Hide();
            
        }
    }
}
