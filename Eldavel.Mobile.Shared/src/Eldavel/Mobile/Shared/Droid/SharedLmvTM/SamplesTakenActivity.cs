/*
 * Records a sample taken from one asset. The screen is opened with an asset id and offers analysis
 * and matrix type spinners, date and time fields and a temperature box. On save it stores a
 * SamplesTaken row through AssetSample and finishes with Result.Ok. Validation serves both the
 * save path and each spinner and picker change, but it stays silent until the first save attempt
 * clears _saveFlag. After that, each such change re-checks the form and refreshes the error text
 * and the per-field error lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;

using Eldavel.Mobile.Shared.Models.SharedLmvTM;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Models;
using ViewModels = Eldavel.Mobile.Shared.Models.ViewModels;

namespace Eldavel.Mobile.Shared.Droid.SharedLmvTM
{
    [Activity(Label = "SamplesTaken")]
    public class SamplesTakenActivity : Activity
    {
        /// <summary>
        /// Asset the sample is recorded against, read from the "assetid" intent extra; it is 0 when
        /// the extra is absent, and the lookup result then decides whether the screen stays open.
        /// </summary>
        private int _assetId;
        /// <summary>
        /// While this is true, Validation returns false at once without touching the UI, so a fresh
        /// form shows no errors; SaveFunction sets it false on the first save attempt, and nothing
        /// sets it back.
        /// </summary>
        private bool _saveFlag = true;

        /// <summary>
        /// Loads the asset and builds the form under a progress dialog; any exception is logged and
        /// the dialog dismissed, leaving the activity open with whatever was set up so far.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SamplesTaken);
            var progress = Util.ShowProgressDialog(this);
            progress.Show();
            try
            {

                _assetId = Intent.GetIntExtra("assetid", 0);

                AssetRecord asset = AssetsData.GetAssetDetailById(_assetId);
                // A null lookup, which the message treats as a deleted asset, closes the screen
                // before any handler is attached; the dialog is dismissed here because the return
                // skips the dismissal at the end of the try.
                if (asset == null)
                {
                    Util.MessageBox(this, "Current asset is deleted", ToastLength.Short);
                    progress.Dismiss();
                    this.Finish();
                    return;
                }

                var actionBar = new ActionBarActivity(this, StringExtensions.Format(Constants.HEADING_SAMPLESTAKEN, asset.AssetName ?? ""));
                actionBar.MenuVisibility = false;
                this.Intent.PutExtra("actionBarTitle", actionBar.TitleTextView.Text);

                var saveButton = FindViewById<Button>(Resource.Id.imageBtn_Save);
                var cancelButton = FindViewById<Button>(Resource.Id.imageBtn_Cancel);

                var analysisSpinner = FindViewById<Spinner>(Resource.Id.analysisType);
                var matrixSpinner = FindViewById<Spinner>(Resource.Id.matrixType);

                var dateTxtBox = FindViewById<EditText>(Resource.Id.edtTxt_SampleDate);
                var timeTxtBox = FindViewById<EditText>(Resource.Id.edtTxt_SampleTime);

                saveButton.Click += SaveButton_Click;
                cancelButton.Click += CancelButton_Click;
                dateTxtBox.Click += EdtTxt_SampleDate_Click;
                // Validation and SaveFunction parse these display strings back with
                // ConvertDateTime, so the long date and short time forms used here and in the
                // picker callbacks must be ones it can read.
                dateTxtBox.Text = DateTime.Now.ToLongDateString();
                timeTxtBox.Click += EdtTxt_SampleTime_Click;
                timeTxtBox.Text = DateTime.Now.ToShortTimeString();

                var analysisType = AssetSample.AnalysisTypes;
                // A placeholder with id -1 goes first; Validation treats -1 as nothing chosen, so
                // selecting position 0 below leaves the form invalid until a real analysis type is
                // picked.
                analysisType.Insert(0, new SysDocumentType() { DocumentTypeID = -1, DocumentTypeName = Constants.DROPDOWN_SELECTANALYSISTYPE });
                analysisSpinner.Adapter = this.LoadArrayAdapter(analysisType?.Select(x => new ViewModels.SpinnerDocumentType()
                {
                    DocumentTypeID = x.DocumentTypeID,
                    DocumentTypeName = x.DocumentTypeName
                }).ToList() ?? new List<ViewModels.SpinnerDocumentType>());
                analysisSpinner.SetSelection(0);
                // Handlers are attached after the initial selection is set; each later change
                // reruns Validation.
                analysisSpinner.ItemSelected += Spinner_ItemSelected;

                var matrixType = AssetSample.MatrixTypes;
                matrixType.Insert(0, new SysMatrixType() { MatrixTypeId = -1, MatrixType = Constants.DROPDOWN_SELECTMATRIXTYPE });
                matrixSpinner.Adapter = this.LoadArrayAdapter(matrixType?.Select(x => new ViewModels.SpinnerMatrixType()
                {
                    MatrixTypeId = x.MatrixTypeId,
                    MatrixType = x.MatrixType
                }).ToList() ?? new List<ViewModels.SpinnerMatrixType>());
                // Because the placeholder is also first in the adapter list, list indexes equal
                // spinner positions. FindIndex therefore gives the position of the first matrix
                // type whose IsDefaultMatrixType equals 1, the value of ObservationControl.ListID,
                // and it gives -1 when none matches.
                matrixSpinner.SetSelection(matrixType.FindIndex(x => x.IsDefaultMatrixType == (int)ObservationControl.ListID));
                matrixSpinner.ItemSelected += Spinner_ItemSelected;

                progress.Dismiss();
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown, and the dialog is dismissed so it does not stay
                // over the partly built form.
                Logger.LogException(this.ActivityName(), "OnCreate", ex.Message, ex, ex.StackTrace);
                progress.Dismiss();
            }
        }

        /// <summary>
        /// The result of Validation is ignored here; the call only refreshes the error display, and
        /// it does nothing before the first save attempt.
        /// </summary>
        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                Validation();
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "Spinner_ItemSelected", ex.Message, ex, ex.StackTrace);
            }
        }

        private void EdtTxt_SampleDate_Click(object sender, EventArgs eventArgs)
        {
            try
            {
                // The callback runs when a date is confirmed: it finds the field again, writes the
                // long date form and revalidates.
                DatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    var dateTxtBox = FindViewById<EditText>(Resource.Id.edtTxt_SampleDate);
                    dateTxtBox.Text = time.ToLongDateString();
                    Validation();
                }).Show(FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "edtTxt_SampleDate_Click", ex.Message, ex, ex.StackTrace);
            }
        }

        private void EdtTxt_SampleTime_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the date picker, but it writes the short time form.
                TimePickerFragment.NewInstance(delegate (DateTime time)
                {
                    var timeTxtBox = FindViewById<EditText>(Resource.Id.edtTxt_SampleTime); timeTxtBox.Text = time.ToShortTimeString();
                    Validation();
                }).Show(FragmentManager, TimePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "edtTxt_SampleTime_Click", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes with Result.Ok only when SaveFunction reports a stored row; on false the form
        /// stays open, showing any messages Validation wrote.
        /// </summary>
        private void SaveButton_Click(object s, EventArgs e)
        {
            try
            {
                bool result = SaveFunction();
                if (result)
                {
                    Util.MessageBox(this, Constants.MSG_RECORDSAVED, ToastLength.Short);
                    SetResult(Result.Ok);
                    this.Finish();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "saveButton_Click", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true only when validation passes and the insert does not throw. Invalid input
        /// returns false; an exception is logged and also returns false.
        /// </summary>
        private bool SaveFunction()
        {
            var progress = Util.ShowProgressDialog(this);
            progress.Show();
            // This is cleared before validating so that Validation checks now and on each later
            // spinner or picker change.
            _saveFlag = false;
            try
            {
                if (Validation())
                {
                    var sampleDate = FindViewById<EditText>(Resource.Id.edtTxt_SampleDate).Text.ConvertDateTime();
                    var sampleTime = FindViewById<EditText>(Resource.Id.edtTxt_SampleTime).Text.ConvertDateTime();
                    // Only the time of day is taken from the time field and added to the parsed
                    // date; for example, a date read as midnight plus a time of 14:30 gives 14:30
                    // on that day.
                    var sampleDateTime = sampleDate.Add(sampleTime.TimeOfDay);

                    var analysisTypeId = (FindViewById<Spinner>(Resource.Id.analysisType).SelectedItem as ViewModels.SpinnerDocumentType).DocumentTypeID;
                    var matrixTypeId = (FindViewById<Spinner>(Resource.Id.matrixType).SelectedItem as ViewModels.SpinnerMatrixType).MatrixTypeId;
                    var temp = FindViewById<EditText>(Resource.Id.edtTxt_Temperature).Text.ConvertDecimal();

                    // SampleResultID is always 1, and the date-time is stored in the
                    // Constants.FORMAT_DATETIMESYNC string form, the same form Validation passes
                    // to the duplicate check.
                    AssetSample.InsertSamplesTaken(new SamplesTaken
                    {
                        DateOfSample = sampleDateTime.ToDateTimeString(Constants.FORMAT_DATETIMESYNC),
                        AssetID = _assetId,
                        AnalysisTypeID = analysisTypeId,
                        SampleResultID = 1,
                        MatrixTypeId = matrixTypeId,
                        Temperature = temp
                    });
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "SaveFunction", ex.Message, ex, ex.StackTrace);
                progress.Hide();
                return false;
            }
            finally
            {
                // The finally block hides the dialog on every path, including both returns inside
                // the try.
                progress.Hide();
            }
        }

        /// <summary>
        /// Runs every check without stopping at the first failure and appends one message line per
        /// failure, so all problems show together. Returns true only when none fail.
        /// </summary>
        private bool Validation()
        {
            if (_saveFlag)
                return false;

            var stbValidate = new StringBuilder();
            var errMsg = FindViewById<TextView>(Resource.Id.textView_Error);
            var error_line_analysisType = FindViewById<TextView>(Resource.Id.errorLineAnalysisType);
            var error_line_matrixType = FindViewById<TextView>(Resource.Id.errorLineMatrixType);
            var error_line_temperature = FindViewById<TextView>(Resource.Id.errorLineTemperature);
            var error_line_sampleDate = FindViewById<TextView>(Resource.Id.errorLineSampleDate);
            var error_line_sampleTime = FindViewById<TextView>(Resource.Id.errorLineSampleTime);

            var isValidate = true;
            // -1 is the id of the placeholder that OnCreate inserts first in each spinner.
            var analysisTypeId = (FindViewById<Spinner>(Resource.Id.analysisType).SelectedItem as ViewModels.SpinnerDocumentType).DocumentTypeID;
            var matrixTypeId = (FindViewById<Spinner>(Resource.Id.matrixType).SelectedItem as ViewModels.SpinnerMatrixType).MatrixTypeId;
            var date = FindViewById<EditText>(Resource.Id.edtTxt_SampleDate).Text.ConvertDateTime();
            var samplesTakenDateTime = date.Add(FindViewById<EditText>(Resource.Id.edtTxt_SampleTime).Text.ConvertDateTime().TimeOfDay);
            var temp = FindViewById<EditText>(Resource.Id.edtTxt_Temperature).Text;

            if (analysisTypeId == -1)
            {
                stbValidate.AppendLine(Constants.VALIDATION_SELECTANALYSISTYPE);
                this.ChangeTextViewColor(error_line_analysisType, Resource.Color.colorPrimaryRed);
                isValidate = false;
            }
            else
            {
                // A passing field has its error line reset to subLayerBlueGrey, so a field fixed
                // after a failed save loses its highlight on the next validation.
                error_line_analysisType.SetBackgroundResource(Resource.Color.subLayerBlueGrey);
            }

            if (matrixTypeId == -1)
            {
                stbValidate.AppendLine(Constants.VALIDATION_SELECTMATRIXTYPE);
                this.ChangeTextViewColor(error_line_matrixType, Resource.Color.colorPrimaryRed);
                isValidate = false;
            }
            else
            {
                error_line_matrixType.SetBackgroundResource(Resource.Color.subLayerBlueGrey);
            }

            // Empty text fails, and so does text converting to 0 or a negative number; text
            // converting to 4.5 passes.
            if (string.IsNullOrEmpty(temp) || temp.ConvertDecimal() <= 0)
            {
                stbValidate.AppendLine(Constants.VALIDATION_TEMPERATURE);
                this.ChangeTextViewColor(error_line_temperature, Resource.Color.colorPrimaryRed);
                isValidate = false;
            }
            else
            {
                error_line_temperature.SetBackgroundResource(Resource.Color.subLayerBlueGrey);
            }

            // The check allows Constants.ONEMINUTE seconds beyond the current moment; both the
            // date line and the time line are marked because either field can push the value into
            // the future.
            if (samplesTakenDateTime > DateTime.Now.AddSeconds(Constants.ONEMINUTE))
            {
                stbValidate.AppendLine(Constants.ERR_FUTUREDATE);
                this.ChangeTextViewColor(error_line_sampleDate, Resource.Color.colorPrimaryRed);
                this.ChangeTextViewColor(error_line_sampleTime, Resource.Color.colorPrimaryRed);
                isValidate = false;
            }
            else
            {
                error_line_sampleDate.SetBackgroundResource(Resource.Color.subLayerBlueGrey);
                error_line_sampleTime.SetBackgroundResource(Resource.Color.subLayerBlueGrey);
            }

            // This runs even when a type is still the -1 placeholder. A count above zero for the
            // same asset, types and formatted date-time fails validation, with a message but no
            // field line highlighted.
            var sampleCount = AssetSample.CheckExistingSampleData(analysisTypeId, matrixTypeId, samplesTakenDateTime.ToDateTimeString(Constants.FORMAT_DATETIMESYNC), _assetId);

            if (sampleCount > 0)
            {
                stbValidate.AppendLine(Constants.ERR_SAMPLEEXIST);
                isValidate = false;
            }

            errMsg.Text = stbValidate.ToString();
            // The error view is shown only when at least one message was appended.
            errMsg.Visibility = string.IsNullOrEmpty(errMsg.Text) ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;

            return isValidate;
        }

        /// <summary>
        /// Finishes without calling SetResult, so the caller receives Android's default cancelled
        /// result and nothing is stored.
        /// </summary>
        private void CancelButton_Click(object s, EventArgs e)
        {
            this.Finish();
        }
    }
}
