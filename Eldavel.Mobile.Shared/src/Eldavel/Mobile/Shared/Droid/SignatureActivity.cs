/*
 * Collects a hand-drawn signature, optionally with a person's name, and hands it back to the
 * calling activity. OnCreate reads the mime type, mandatory and name flags from the intent and
 * builds the pad. Save validates and calls ReturnResult, which for Base64 turns the strokes into a
 * PNG string and finishes with Ok and the data; back finishes with Canceled. When the pad holds no
 * strokes the result is FirstUser instead.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Xamarin.Controls;
using Uri = Android.Net.Uri;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// The caller starts this activity for a result and reads PARAM_DATA and, when the name row was
    /// shown, PARAM_GETNAME from the returned intent.
    /// </summary>
    [Activity(Label = "SignatureActivity")]
    public class SignatureActivity : Activity
    {
        SignaturePadView _signature;
        /// <summary>
        /// Only the Base64 value is handled in ReturnResult; any other value finishes with Ok and
        /// an intent carrying no extras.
        /// </summary>
        MIMEType _mimetype;
        bool _isMandatory, _isNameShown;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SignaturePad);
            try
            {
                ActionBarActivity signatureActionBar = new ActionBarActivity(
                                                                   this,  //copying the context
                                                                   Constants.HEADING_SIGNATURE,
                                                                   string.Empty, -1
                                                                   ) { MenuVisibility = false };

                Intent.PutExtra("actionBarTitle", signatureActionBar.TitleTextView.Text);

                // A missing extra gives the enum value 0; a missing mandatory flag means true and
                // a missing name flag means the name row is hidden.
                _mimetype = (MIMEType)Intent.GetIntExtra(Constants.PARAM_MIMETYPE, 0);
                _isMandatory = Intent.GetBooleanExtra(Constants.PARAM_MANDATORY, true);
                _isNameShown = Intent.GetBooleanExtra(Constants.PARAM_ISNAMESHOWN, false);

                _signature = new SignaturePadView(this);

                _signature.Caption.Text = "Authorization Signature";
                _signature.Caption.SetTypeface(Typeface.Serif, TypefaceStyle.BoldItalic);
                _signature.Caption.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16);
                _signature.Caption.SetTextColor(global::Android.Graphics.Color.Black);

                _signature.SignaturePrompt.SetTypeface(Typeface.SansSerif, TypefaceStyle.Normal);
                _signature.SignaturePrompt.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 32);

                _signature.BackgroundColor = Color.Rgb(Constants.MAGICNUMBER_TWOFIFTYFIVE,
                                                                       Constants.MAGICNUMBER_TWOFIFTYFIVE,
                                                                       Constants.MAGICNUMBER_TWOFIFTYFIVE);
                _signature.StrokeColor = Color.Black;
                _signature.BackgroundImageView.Alpha = Constants.MAGICNUMBER_SIXTEEN;
                _signature.BackgroundImageView.SetAdjustViewBounds(true);
                // Hides the pad's clear label once the user has drawn a stroke.
                _signature.StrokeCompleted += Signature_StrokeCompleted;

                FindViewById<LinearLayout>(Resource.Id.linearLayout1).AddView(_signature);
                FindViewById<Button>(Resource.Id.Btn_Save).Click += BtnSave_Click;
                FindViewById<Button>(Resource.Id.Btn_Clear).Click += BtnClear_Click;


                // The name row is only hidden, not removed, so its EditText can still be read by
                // the save checks.
                FindViewById<LinearLayout>(Resource.Id.Lin_Signature).Visibility = _isNameShown ? ViewStates.Visible : ViewStates.Gone;
            }
            catch (Exception exception) when (exception != null)
            {
                Logger.LogException(this.ActivityName(), "OnCreate", exception.Message, exception: exception, StackTrace: exception.StackTrace, restScore: false, isSoftException: true);
            }
        }

        /// <summary>
        ///     Event trigerred on Stroke Complete.
        /// </summary>
        /// <param name="sender">- Sender informtion </param>
        /// <param name="e">System.EventArgs</param>
        private void Signature_StrokeCompleted(object sender, EventArgs e)
        {
            // After the first completed stroke the label is already Gone, so later strokes change
            // nothing.
            if (_signature.ClearLabel.Visibility != ViewStates.Gone)
            {
                _signature.ClearLabel.Visibility = ViewStates.Gone;
                _signature.ClearLabel.SetMinimumHeight(0);
                _signature.ClearLabel.SetMinimumWidth(0);
            }
        }

        /// <summary>
        ///     BtnClear_Click event handler to clear the signature pad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event Args for BtnClear_Click</param>
        private void BtnClear_Click(object sender, System.EventArgs e)
        {
            _signature.Clear();
        }

        /// <summary>
        ///     Saves the signature
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event Args for Button Click</param>
        private void BtnSave_Click(object sender, System.EventArgs e)
        {
            // With no strokes, the first check blocks only when the name is also empty: a typed
            // name with an empty pad passes and ReturnResult then finishes with FirstUser.
            if (_isMandatory && (_signature.Points == null || _signature?.Points.Length == 0))
                if (FindViewById<EditText>(Resource.Id.edtTxt_Name).Text.IsNullOrEmpty())
                {
                    Util.MessageBox(this, "Signature please", ToastLength.Short);
                    return;
                }

            // Requires a name only when the row is visible; with the row hidden this check never
            // blocks.
            if (_isMandatory && _isNameShown && FindViewById<EditText>(Resource.Id.edtTxt_Name).Text.IsNullOrEmpty())
            {
                Util.MessageBox(this, "Enter person name", ToastLength.Short);
                return;
            }

            // Not awaited: the handler returns at the first await inside ReturnResult while the
            // conversion continues.
            ReturnResult(false);
        }

        /// <summary>
        ///     Function to return the intent with the signature bytes
        /// </summary>
        /// <param name="cancel">True - for canceling the signature, otherwise False</param>
        private async Task ReturnResult(bool cancel)
        {
            // Cancel skips the conversion and the progress dialog and finishes immediately.
            if (cancel)
            {
                SetResult(Result.Canceled);
                Finish();
                return;
            }

            var dlg = new ProgressDialog(this);
            var intent = new Intent();
            try
            {
                dlg.Show();
                dlg.SetMessage("Please Wait");
                switch (_mimetype)
                {
                    case MIMEType.Base64:
                        {
                            var converted = await GetBase64Async();
                            // The return runs inside the try, so the finally still dismisses the
                            // dialog before the activity closes.
                            if (converted.IsNullOrEmpty())
                            {
                                SetResult(Result.FirstUser);
                                Finish();
                                return;
                            }

                            intent.PutExtra(Constants.PARAM_DATA, converted);
                            if (_isNameShown)
                                intent.PutExtra(Constants.PARAM_GETNAME, FindViewById<EditText>(Resource.Id.edtTxt_Name).Text);
                            break;
                        }
                }
            }
            catch (Exception exception) when (exception != null)
            {
                // Returning here keeps the activity open so the user can try again; the finally
                // dismisses the dialog first.
                Logger.LogException(this.ActivityName(), nameof(ReturnResult), exception.Message, exception: exception, StackTrace: exception.StackTrace, restScore: false, isSoftException: true);
                // The screen stays open, so the caller never gets Ok without the signature.
                return;
            }
            finally
            {
                dlg?.Dismiss();
            }

            // Reached only when the try completed, with the intent filled for Base64 or left empty
            // for other types.
            SetResult(Result.Ok, intent);
            Finish();
        }

        /// <summary>
        ///     Fucntion to retrieve the signature image from the signature pad
        /// </summary>
        /// <returns>Signature as a Base64 string</returns>
        private async Task<string> GetBase64Async()
        {
            // An empty pad gives an empty string, which ReturnResult turns into the FirstUser
            // result.
            if (_signature.Points == null || _signature?.Points.Length == 0)
                return string.Empty;

            var stream = await _signature.GetImageStreamAsync(SignatureImageFormat.Png, true, true);
            using (var br = new BinaryReader(stream))
            {
                // Reads the whole PNG in one call using the stream length; disposing the reader
                // also closes that stream.
                var data = br.ReadBytes((int)stream.Length);
                // Android's default Base64 flags insert line breaks in the output, so the
                // receiving side must accept them.
                return Android.Util.Base64.EncodeToString(data, Android.Util.Base64Flags.Default);
            }
        }

        /// <summary>
        ///     Called when back key is pressed
        /// </summary>
        public override void OnBackPressed()
        {
            // Back always cancels, discarding any strokes and name.
            ReturnResult(true);
        }
    }
}
