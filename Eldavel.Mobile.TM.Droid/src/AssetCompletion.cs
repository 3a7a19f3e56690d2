/*
 * Shows one task's observations for one asset as input controls built at runtime, gathers the
 * answers, validates them, and after a signature step saves responses and updates task and asset
 * status, sometimes also storing the asset's coordinates. OnCreate reads the intent extras and
 * calls AddDynamicControls, which builds one control per observation from stored JSON and restores
 * any saved answer. Control events, handled by the Cus_ methods, keep two shared lists current:
 * _listRecommendations, which is validated and saved, and _listRecommendationsToDisplay, which
 * feeds the recommendation panel. The sign button validates and opens a signature screen, and
 * OnActivityResult then calls SaveData and runs the location capture through LocationManager,
 * falling back to the geolocator plugin.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaskStatus = Eldavel.Mobile.Models.TaskStatus;

namespace Eldavel.Mobile.TM.Droid
{
    /// <summary>
    /// The class implements ILocationListener so it can register itself with
    /// LocationManager.RequestLocationUpdates and receive fixes through OnLocationChanged.
    /// </summary>
    [Activity(Label = "AssetCompletion")]
    public class AssetCompletion : Activity, ILocationListener
    {
        #region Private Variables

        /// <summary>
        /// Read from the intent with -1 as the default. It is the key for the task status, comment,
        /// observations, task update and signature.
        /// </summary>
        private int _taskId;
        /// <summary>
        /// Read from the intent with -1 as the default. It keys saved responses, the entity lookup,
        /// the asset status update and the stored coordinates.
        /// </summary>
        private int _assetId;
        /// <summary>
        /// Looked up from _assetId in OnCreate before PhotoNoteCount runs, which needs it. Photos,
        /// notes and the no-access record are keyed by it.
        /// </summary>
        private int _entityId;
        /// <summary>
        /// Never null, because OnCreate falls back to an empty string. It is passed on as the
        /// subheading to the notes and photo lists.
        /// </summary>
        private string _address;
        /// <summary>
        /// Taken after the controls are built and sent to AssetTask.UpdateTask as the start time.
        /// SaveData supplies the end time.
        /// </summary>
        private string _started;
        /// <summary>
        /// Stays false while AddDynamicControls builds the controls, so any ReloadRecommendations
        /// call made then returns at once. It is set in a finally block, so the panel is drawn once
        /// even if building fails partway.
        /// </summary>
        private bool _recommendationReloadFlag;
        /// <summary>
        /// Read before the controls are built. Every builder makes its control ReadOnly when the
        /// status is Completed or Receipted.
        /// </summary>
        private TaskStatus _taskStatus;

        /// <summary>
        /// Container for the observation controls. Each control is followed by its divider, in
        /// ObservationID order.
        /// </summary>
        private LinearLayout _layoutObservation;
        /// <summary>
        /// Saved responses for the asset. They are matched to observations by TaskObsID while the
        /// controls are built.
        /// </summary>
        private List<Asset_Response> _responseItems;
        private List<AssetTaskObservation> _listObservations;
        /// <summary>
        /// The list to save: one entry per observation, keyed by Tag, the observation id as a
        /// string. Value holds the answer, which for checkboxes is the JSON of a ResponseModel
        /// listing every checked value. A null or empty Value makes SaveData delete the stored
        /// response.
        /// </summary>
        private List<Recommendations> _listRecommendations;
        /// <summary>
        /// Entries for the recommendation panel. A checkbox observation gets one entry per checked
        /// value, matched on Tag and Value; every other type gets one entry per Tag. SaveData also
        /// reads it to derive checkbox RAG results and recommendations.
        /// </summary>
        private List<Recommendations> _listRecommendationsToDisplay;
        /// <summary>
        /// These three LayoutParams instances are shared by every divider and label built with
        /// them, so a change to one affects all those views.
        /// </summary>
        private LinearLayout.LayoutParams _dynamicLayoutMarginForDivider;
        private LinearLayout.LayoutParams _dynamicLayoutMarginForLinear;
        private LinearLayout.LayoutParams _dynamicLayoutMarginForLabel;

        /// <summary>
        /// Set by StartGps from whether the GPS provider is enabled. UpdateLocation does nothing
        /// while it is false.
        /// </summary>
        private bool _isGPSEnabled;
        /// <summary>
        /// Latest fix, from OnLocationChanged or GetLastKnownLocation. Once it is non-null,
        /// UpdateLocation stops asking for more.
        /// </summary>
        private Location _location;
        /// <summary>
        /// Set only when GetBestProvider returns null and another enabled provider exists.
        /// Otherwise the GPS provider is used.
        /// </summary>
        private string _locationProvider;
        private LocationManager _locationManager;
        private ProgressDialog _progress;
        /// <summary>
        /// Minimum distance in metres that UpdateLocation passes to RequestLocationUpdates.
        /// StartGps passes 0 instead.
        /// </summary>
        private static float MIN_DISTANCE_CHANGE_FOR_UPDATES = 1f;

        /// <summary>
        /// Position from the geolocator plugin, used only when LocationManager produced no fix.
        /// </summary>
        private Position _position;

        #endregion Private Variables

        #region Protected Methods

        /// <summary>
        /// Because this is async void, Android regains control at the first await inside
        /// AddDynamicControls. The start time and the GPS check run only after all controls are
        /// built. Any exception is logged, and the activity stays open with whatever was built.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_asset_completion);

            try
            {
                _taskId = Intent.GetIntExtra(Constants.PARAM_TASKID, -1);
                _assetId = Intent.GetIntExtra(Constants.PARAM_ASSETID, -1);
                _address = Intent.GetStringExtra(Constants.PARAM_SUBHEADING) ?? string.Empty;

                var headingText = Intent.GetStringExtra(Constants.PARAM_HEADING) ?? string.Empty;

                var actionBarActivity = new ActionBarActivity(this, headingText, _address)
                {
                    MenuVisibility = false
                };

                Intent.PutExtra(Constants.PARAM_ACTIONBARTITLE, actionBarActivity.TitleTextView.Text);

                _layoutObservation = FindViewById<LinearLayout>(Resource.Id.layoutObservations);

                _dynamicLayoutMarginForLabel = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // The label params keep a right margin, so recommendation text does not run to the
                // edge.
                _dynamicLayoutMarginForLabel.SetMargins(0, 1, Constants.MAGICNUMBER_FIFTEEN, 0);

                _dynamicLayoutMarginForLinear = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

                // MatchParent height is overridden below with a fixed small height, which makes
                // each divider a thin line under its control.
                _dynamicLayoutMarginForDivider = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                _dynamicLayoutMarginForDivider.SetMargins(0, Constants.MAGICNUMBER_EIGHT, Constants.MAGICNUMBER_THIRTYFIVE, 0);
                _dynamicLayoutMarginForDivider.Height = Constants.MAGICNUMBER_TWO;

                _entityId = AssetsData.GetEntityIdByAssetId(_assetId);
                // Needs to be known before AddDynamicControls, because every builder reads it to
                // set ReadOnly.
                _taskStatus = AssetTask.GetTasksStatus(_taskId);

                var buttonCancel = FindViewById<Button>(Resource.Id.buttonCancel);
                var buttonSign = FindViewById<Button>(Resource.Id.buttonSign);
                buttonCancel.Click += ButtonCancel_Click;
                buttonSign.Click += ButtonSign_Click;

                var txtPhotoCount = FindViewById<TextView>(Resource.Id.txtPhotoCount);
                var layoutPhoto = FindViewById<LinearLayout>(Resource.Id.layoutPhoto);
                var txtNoteCount = FindViewById<TextView>(Resource.Id.txtNoteCount);
                var layoutNotes = FindViewById<LinearLayout>(Resource.Id.layoutNotes);
                // Also called from OnActivityResult when the notes or photo lists return, so the
                // counts stay current.
                PhotoNoteCount();

                txtPhotoCount.Click += OpenCamera;
                layoutPhoto.Click += OpenCamera;
                txtNoteCount.Click += OpenNotes;
                layoutNotes.Click += OpenNotes;

                // Created before AddDynamicControls because the builders add placeholder entries
                // to these lists. _listObservations is replaced there by the stored data.
                _listObservations = new List<AssetTaskObservation>();
                _listRecommendations = new List<Recommendations>();
                _listRecommendationsToDisplay = new List<Recommendations>();

                await AddDynamicControls();

                _started = DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC);

                StartGpsLocationCheck();
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), "OnCreate", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Cancel behaves exactly like the back button, so nothing is saved.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Leaves without saving. The answers exist only in the in-memory lists and are discarded,
        /// and location updates are stopped first so this listener is not kept registered.
        /// </summary>
        public override void OnBackPressed()
        {
            Util.MessageBox(this, Constants.ALERT_NOTHINGSAVED);

            StopUsingGPS();
            Finish();
        }

        /// <summary>
        /// Any menu item, including the action bar's up button, is treated as back, which finishes
        /// the activity without saving.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnBackPressed();

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Signature results: Ok saves with the returned base64 signature, FirstUser saves with
        /// none, and Canceled returns so the form stays open. A GPS-settings result goes straight
        /// to the location step. Any other request code, such as the notes or photo lists
        /// returning, only refreshes the counts. SaveData calls Finish, but execution still
        /// continues into the location step below.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (requestCode == Constants.ACT_SIGNATUREACTIVITY)
                {
                    if (resultCode == Result.Ok)
                    {
                        SaveData(data?.GetStringExtra(Constants.PARAM_DATA));
                    }
                    else if (resultCode == Result.FirstUser)
                    {
                        SaveData(string.Empty);
                    }
                    else if (resultCode == Result.Canceled)
                    {
                        return;
                    }
                }
                else if (requestCode == Constants.SYS_GPSSETTINGS)
                {
                    // do nothing
                }
                else
                {
                    PhotoNoteCount();
                    return;
                }

                // The dialog covers the location step. The finally block hides it on every exit,
                // including the early returns inside the try.
                _progress = Util.ShowProgressDialog(this);
                _progress.Show();

                // Location capture happens only when AssetsData.CheckLatLangForBuilding returns
                // true for this asset.
                if (AssetsData.CheckLatLangForBuilding(_assetId))
                {
                    var latLong = string.Empty;

                    // An empty LocationProvidersAllowed setting means no location provider is
                    // enabled. The user is sent to the system location settings under
                    // SYS_GPSSETTINGS, and when they come back this method runs the location step
                    // again.
                    if (string.IsNullOrWhiteSpace(Settings.Secure.GetString(ContentResolver, Settings.Secure.LocationProvidersAllowed)))
                    {
                        Util.MessageBox(this, Constants.MSG_ENABLEGPS);

                        StartActivityForResult(new Intent(Settings.ActionLocationSourceSettings), Constants.SYS_GPSSETTINGS);

                        return;
                    }

                    // StartGps needs to run before UpdateLocation, because it creates
                    // _locationManager and sets _isGPSEnabled, which UpdateLocation checks.
                    StartGps();

                    UpdateLocation();

                    if (_location == null)
                    {
                        // Each retry waits a second, so a fix can arrive through OnLocationChanged
                        // meanwhile, and then re-reads the last known fix.
                        for (int retryCount = 0; retryCount < Constants.MAGICNUMBER_TEN; retryCount++)
                        {
                            await Task.Delay(1000);
                            UpdateLocation();

                            if (_location != null)
                            {
                                break;
                            }
                        }
                    }
                    // After at most MAGICNUMBER_TEN one-second retries, either a fix exists or the
                    // plugin fallback below is used.
                    if (_location != null)
                    {
                        // The coordinates are stored as latitude, comma, longitude. For example,
                        // latitude 51.5 and longitude -0.12 give "51.5,-0.12".
                        latLong = _location?.Latitude + "," + _location?.Longitude;
                        Util.MessageBox(this, "Location updated");

                        StopUsingGPS();
                    }
                    else
                    {
                        // Fallback: stop the LocationManager's updates and ask the geolocator plugin
                        // for a fresh position when the LocationManager gave none.
                        StopUsingGPS();
                        await GetCurrenLocation();

                        if (_position != null)
                            latLong = _position.Latitude + "," + _position.Longitude;
                    }

                    // The asset's coordinates are written only when one of the two sources gave a
                    // position. Otherwise the stored value is left as it is.
                    if (!latLong.IsNullOrEmpty())
                    {
                        AssetsData.UpdateLongLatForBuilding(latLong, _assetId);
                    }
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(nameof(AssetCompletion), nameof(OnActivityResult), string.Empty, ex, ex.StackTrace);
                _progress?.Hide();
            }
            finally
            {
                _progress?.Hide();
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The saved responses and observations are loaded first. For each observation, in
        /// ObservationID order, the saved answer and the response definition are deserialized on a
        /// worker thread. ConfigureAwait(true) brings each continuation back to the UI thread,
        /// where the control is created and added. The string result is always null.
        /// </summary>
        private async Task<string> AddDynamicControls()
        {
            _responseItems = AssetTask.GetResponseByAssetId(_assetId);
            _listObservations = AssetTask.GetTaskObservationData(_taskId);

            EditText txtComment = FindViewById<EditText>(Resource.Id.txtComment);
            // Pre-fills the task comment. SaveData later reads this box back and writes it through
            // UpdateTask.
            txtComment.Text = AssetTask.GetTaskComment(_taskId);

            // A local dialog, separate from _progress. The finally block below hides it.
            var progress = Util.ShowProgressDialog(this);
            progress.Show();

            try
            {
                // The ordering sets the on-screen order. Because each control's Id is its
                // ObservationID, ValidateBeforeSave walks the controls in the same order.
                foreach (AssetTaskObservation observation in _listObservations.OrderBy(x => x.ObservationID))
                {
                    var savedResonse = await Task.Run(() =>
                    {
                        // SingleOrDefault throws if two saved responses share a TaskObsID. The
                        // catch below then stops building the remaining observations.
                        var savedResponse = _responseItems?.SingleOrDefault(x => x.TaskObsID == observation.TaskObsID);
                        // Null when the observation has no saved answer, and each builder then
                        // shows the control empty.
                        return savedResponse?.Response.ConvertJsonToObject<ResponseModel>();
                    }).ConfigureAwait(true);

                    // GetAssetResponseData returns a one-element list, so the inner loop builds
                    // exactly one control per observation.
                    var responses = await Task.Run(() =>
                    {
                        return GetAssetResponseData(observation.ResponseList);
                    }).ConfigureAwait(true);

                    foreach (var response in responses)
                    {
                        // Both spinner types use the same builder. An unknown OptionType shows a
                        // message and, when it is the task's only observation, closes the
                        // activity.
                        switch ((ObservationControl)response.OptionType)
                        {
                            case ObservationControl.SpinnerWithRAG:
                                {
                                    AddDynamicCustomSpinner(observation.Observation, observation.ObservationID, response, savedResonse, observation.ResponseList, observation.TaskObsID);
                                    break;
                                }

                            case ObservationControl.CheckBoxWithRAG:
                                {
                                    AddDynamicCustomCheckBox(observation.Observation, observation.ObservationID, response, savedResonse, observation.TaskObsID);
                                    break;
                                }

                            case ObservationControl.SpinerWithNone:
                                {
                                    AddDynamicCustomSpinner(observation.Observation, observation.ObservationID, response, savedResonse, observation.ResponseList, observation.TaskObsID);
                                    break;
                                }

                            case ObservationControl.TextBoxWithNone:
                                {
                                    AddDynamicCustomEditView(observation.Observation, observation.ObservationID, response, savedResonse, observation.TaskObsID);
                                    break;
                                }
                            case ObservationControl.NumberStepperWithNone:
                                {
                                    AddDynamicCustomEditViewInteger(observation.Observation, observation.ObservationID, response, savedResonse, observation.TaskObsID);
                                    break;
                                }

                            case ObservationControl.RadioButtonWithRAG:
                                {
                                    AddDynamicCustomRadioButtonList(observation.Observation, observation.ObservationID, response, savedResonse, observation.TaskObsID);
                                    break;
                                }

                            default:
                                {
                                    MessageBox(Constants.ERR_CONTROLNOTAVAILABLE);

                                    if (_listObservations.Count == 1)
                                    {
                                        Finish();
                                    }

                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicControls), ex.Message, ex, ex.StackTrace);
            }
            finally
            {
                // Runs even after an exception, so the panel is drawn for whatever controls were
                // built.
                _recommendationReloadFlag = true;

                ReloadRecommendations();

                progress.Hide();
            }

            return null;
        }

        /// <summary>
        /// Builds a radio-button list with an empty placeholder entry in _listRecommendations. A
        /// saved answer is restored into the control and into both lists. Later changes arrive
        /// through Cus_GetRadioBtnOption.
        /// </summary>
        private void AddDynamicCustomRadioButtonList(string question, int observationId, ResponseItem response, ResponseModel selectedItem, int TaskObsID)
        {
            try
            {
                var optionLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                optionLayoutParams.SetMargins(0, 0, Constants.MAGICNUMBER_THIRTY, 0);
                optionLayoutParams.Height = Constants.MAGICNUMBER_NINETY;

                // The divider's Tag records whether an answer is mandatory; it is false when the
                // response or its validation is null. SetValidation reads it later to decide
                // whether to highlight the divider.
                var textViewDiv = GenerateDivider(observationId, mandatory: (response?.Validation?.Mandatory).GetValueOrDefault());

                // Id equals the observation id, which is also the Tag of its list entry. That is
                // how ValidateBeforeSave finds this control with FindViewById.
                var customRadioButtonList = new CustomRadioButtonList(this, question, response)
                {
                    Tag = observationId,
                    Id = observationId,
                    ReadOnly = _taskStatus == TaskStatus.Completed || _taskStatus == TaskStatus.Receipted
                };

                // The placeholder with a null Value lets ValidateBeforeSave visit this
                // observation, and lets SaveData delete any stored response if the observation is
                // still unanswered.
                var recommendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (recommendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), TypeID = (int)ObservationControl.RadioButtonWithRAG, Value = null, RagResult = RAG.UnknownStatusColour.GetRAGText(), TaskObsID = TaskObsID });
                }

                customRadioButtonList.SetBackgroundColor(Android.Graphics.Color.White);

                if (selectedItem?.Values?.Any(x => x.Value != null) == true)
                {
                    // Finds the option whose Value equals the first saved value. It falls back to
                    // 0 only when response is null.
                    var selectedIndex = response?.Options.IndexOf(response.Options.SingleOrDefault(x => x.Value == selectedItem.Values[0].Value)) ?? 0;
                    customRadioButtonList.SetSelectedItem(selectedIndex, response?.Options[selectedIndex].Recommendation);

                    // The save list takes its RAG from the option definition, while the display
                    // list takes the RAG that was saved with the answer.
                    SetRecommendation(selectedItem.Values[0].Value, observationId, response?.Options[selectedIndex].RAGResult, selectedItem.Values[0].Recommendation, (int)ObservationControl.RadioButtonWithRAG);
                    SetRecommendationForDisplay(selectedItem.Values[0].Value, observationId, selectedItem.Values[0].RAGResult, selectedItem.Values[0].Recommendation, (int)ObservationControl.RadioButtonWithRAG);
                }

                customRadioButtonList.OptionEvent += Cus_GetRadioBtnOption;

                _layoutObservation.AddView(customRadioButtonList);
                _layoutObservation.AddView(textViewDiv);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicCustomRadioButtonList), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a checkbox list. Saved values are checked again, options named in the
        /// validation's Exclude list are disabled, and options in the Include list are forced on
        /// and disabled. The save list holds all checked values as JSON, and the display list holds
        /// one entry per value.
        /// </summary>
        private void AddDynamicCustomCheckBox(string question, int observationId, ResponseItem response, ResponseModel selectedItem, int TaskObsID)
        {
            try
            {
                var optionLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                optionLayoutParams.SetMargins(0, 0, Constants.MAGICNUMBER_THIRTY, 0);

                var textViewDiv = GenerateDivider(observationId, mandatory: (response?.Validation?.Mandatory).GetValueOrDefault());

                var customCheckBox = new CustomCheckBox(this, question, response)
                {
                    Tag = observationId,
                    Id = observationId,
                    ReadOnly = _taskStatus == TaskStatus.Completed || _taskStatus == TaskStatus.Receipted
                };

                // Collects the saved values plus any forced Include values. It is serialized into
                // the save entry's Value.
                var listResponse = new List<Response>();
                var recommendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (recommendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), TypeID = (int)ObservationControl.CheckBoxWithRAG, Value = null, RagResult = RAG.UnknownStatusColour.GetRAGText(), TaskObsID = TaskObsID });
                }

                if (selectedItem != null)
                {
                    foreach (var selected in selectedItem.Values)
                    {
                        // Saved values are matched to options by Value, while the Exclude and
                        // Include rules below match by option Text.
                        var indexVal = response.Options.IndexOf(response.Options.SingleOrDefault(x => x.Value == selected.Value));
                        customCheckBox.SetCheckedItem(indexVal);

                        listResponse.Add(new Response() { Value = selected.Value, RAGResult = selected.RAGResult, Recommendation = selected.Recommendation });
                        SetRecommendationForDisplay(selected.Value, observationId, selected.RAGResult, selected.Recommendation, (int)ObservationControl.CheckBoxWithRAG);
                    }

                    // The RAG stored here is only a placeholder. SaveData works out the checkbox's
                    // real RAG from its display entries.
                    SetRecommendation(new ResponseModel { Values = listResponse }.ConvertObjectToJson(), observationId, RAG.UnknownStatusColour.GetRAGText(), null, (int)ObservationControl.CheckBoxWithRAG);
                }

                // disable option
                var responseItemData = (_listObservations?.SingleOrDefault(x => x.ObservationID == observationId)?.ResponseList).ConvertJsonToObject<ValidationList>();

                // Excluded options are disabled but not unchecked. A saved value that is also
                // excluded stays checked and cannot be changed.
                if (responseItemData.Validation?.Exclude?.Matches.Any() == true)
                {
                    foreach (var excludeMatch in responseItemData.Validation.Exclude.Matches)
                    {
                        var indexVal = response.Options.IndexOf(response.Options.SingleOrDefault(x => x.Text == excludeMatch.ConvertToString()));
                        customCheckBox.SetEnabled(indexVal, false);
                    }
                }

                // select include 
                if (responseItemData.Validation?.Include?.Matches.Any() == true)
                {
                    // Each included option is checked and disabled, so the user cannot clear it.
                    // It is added to the display list so its recommendation appears in the panel.
                    foreach (var includeMatch in responseItemData.Validation.Include.Matches)
                    {
                        var indexVal = response.Options.IndexOf(response.Options.SingleOrDefault(x => x.Text == includeMatch.ConvertToString()));
                        customCheckBox.SetCheckedItem(indexVal);

                        if (selectedItem != null)
                        {
                            // Skips values already taken from the saved answer, so the JSON does
                            // not list the same value twice.
                            if (selectedItem.Values.SingleOrDefault(x => x.Value == response.Options[indexVal].Value) == null)
                            {
                                listResponse.Add(new Response() { Value = response.Options[indexVal].Value, RAGResult = response.Options[indexVal].RAGResult, Recommendation = response.Options[indexVal].Recommendation });
                            }
                        }
                        else
                        {
                            listResponse.Add(new Response() { Value = response.Options[indexVal].Value, RAGResult = response.Options[indexVal].RAGResult, Recommendation = response.Options[indexVal].Recommendation });
                        }

                        customCheckBox.SetEnabled(indexVal, false);
                        SetRecommendationForDisplay(response.Options[indexVal].Value, observationId, response.Options[indexVal].RAGResult, response.Options[indexVal].Recommendation, (int)ObservationControl.CheckBoxWithRAG);
                    }

                    // Rewrites the save entry, so the stored JSON includes the forced Include
                    // values even when nothing was saved before.
                    SetRecommendation(new ResponseModel { Values = listResponse }.ConvertObjectToJson(), observationId, RAG.UnknownStatusColour.GetRAGText(), null, (int)ObservationControl.CheckBoxWithRAG);
                }

                customCheckBox.OptionEvent += Cus_GetCheckedValues;

                customCheckBox.LayoutParameters = optionLayoutParams;

                _layoutObservation.AddView(customCheckBox);
                _layoutObservation.AddView(textViewDiv);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicCustomCheckBox), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a free-text box. Its placeholder uses DefaultStausColour. A restored answer goes
        /// only into the save list with no recommendation, and Cus_GetText updates only that list,
        /// so text answers never appear in the recommendation panel.
        /// </summary>
        private void AddDynamicCustomEditView(string question, int observationId, ResponseItem response, ResponseModel selectedItem, int TaskObsID)
        {
            try
            {
                var optionLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                var customEditText = new CustomEditText(this, null, question, (int)ObservationControl.TextBoxWithNone, response)
                {
                    Tag = observationId,
                    Id = observationId,
                    ReadOnly = _taskStatus == TaskStatus.Completed || _taskStatus == TaskStatus.Receipted
                };

                var recommendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (recommendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), TypeID = (int)ObservationControl.TextBoxWithNone, Value = null, RagResult = RAG.DefaultStausColour.GetRAGText(), TaskObsID = TaskObsID });
                }

                optionLayoutParams.SetMargins(0, 0, Constants.MAGICNUMBER_THIRTY, 0);
                var textViewDiv = GenerateDivider(observationId, mandatory: (response?.Validation?.Mandatory).GetValueOrDefault());

                if (selectedItem != null)
                {
                    customEditText.SetText(selectedItem.Values[0].Value);

                    SetRecommendation(selectedItem.Values[0].Value, observationId, RAG.UnknownStatusColour.GetRAGText(), null, (int)ObservationControl.TextBoxWithNone);
                }

                customEditText.LayoutParameters = optionLayoutParams;
                customEditText.TextEvent += Cus_GetText;
                _layoutObservation.AddView(customEditText);
                _layoutObservation.AddView(textViewDiv);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicCustomEditView), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a numeric box. A saved value restores both lists with its saved RAG and
        /// recommendation, and Cus_GetIntegerText keeps both lists updated as the value changes.
        /// </summary>
        private void AddDynamicCustomEditViewInteger(string question, int observationId, ResponseItem response, ResponseModel selectedItem, int TaskObsID)
        {
            try
            {
                var optionLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                optionLayoutParams.SetMargins(0, 0, Constants.MAGICNUMBER_THIRTY, 0);
                var textViewDiv = GenerateDivider(observationId, mandatory: (response?.Validation?.Mandatory).GetValueOrDefault());

                var recommendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (recommendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), TypeID = (int)ObservationControl.NumberStepperWithNone, Value = null, RagResult = RAG.DefaultStausColour.GetRAGText(), TaskObsID = TaskObsID });
                }

                var customEditText = new CustomEditText(this, null, question, (int)ObservationControl.NumberStepperWithNone, response)
                {
                    Tag = observationId,
                    Id = observationId,
                    ReadOnly = _taskStatus == TaskStatus.Completed || _taskStatus == TaskStatus.Receipted
                };

                if (selectedItem != null)
                {
                    customEditText.SetText(selectedItem.Values[0].Value);

                    SetRecommendation(selectedItem.Values[0].Value, observationId, selectedItem.Values[0].RAGResult, selectedItem.Values[0].Recommendation, (int)ObservationControl.NumberStepperWithNone);
                    SetRecommendationForDisplay(selectedItem.Values[0].Value, observationId, selectedItem.Values[0].RAGResult, selectedItem.Values[0].Recommendation, (int)ObservationControl.NumberStepperWithNone);
                }

                customEditText.LayoutParameters = optionLayoutParams;
                customEditText.TextEvent += Cus_GetIntegerText;
                _layoutObservation.AddView(customEditText);
                _layoutObservation.AddView(textViewDiv);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicCustomEditViewInteger), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a spinner from the raw response JSON and uses it for both spinner types, so its
        /// placeholder TypeID is always SpinnerWithRAG. The saved selection here goes only to the
        /// spinner. The save list gets a value through Cus_GetOption when the spinner raises
        /// OptionEvent.
        /// </summary>
        private void AddDynamicCustomSpinner(string question, int observationId, ResponseItem response, ResponseModel selectedItem, string json, int TaskObsID)
        {
            try
            {
                var optionLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                optionLayoutParams.SetMargins(0, 0, Constants.MAGICNUMBER_THIRTY, 0);
                var textViewDiv = GenerateDivider(observationId, mandatory: (response?.Validation?.Mandatory).GetValueOrDefault());

                var customSpinner = new CustomSpinner(this, json, question)
                {
                    Tag = observationId,
                    Id = observationId,
                    ReadOnly = _taskStatus == TaskStatus.Completed || _taskStatus == TaskStatus.Receipted
                };

                var recommendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (recommendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), TypeID = (int)ObservationControl.SpinnerWithRAG, RagResult = RAG.NoRAGResult.GetRAGText(), Value = null, Recommendation = null, TaskObsID = TaskObsID });
                }

                if (selectedItem != null)
                {
                    customSpinner.SetSelectedItem(response?.Options.IndexOf(response?.Options.SingleOrDefault(x => x.Value == selectedItem.Values[0].Value)) ?? 0, selectedItem.Values[0].Recommendation);
                }

                customSpinner.OptionEvent += Cus_GetOption;
                // Recommendation changes from the spinner go through Cus_recommendationsCheck,
                // which updates both lists and redraws the panel.
                customSpinner.RecommendationsEvent += Cus_recommendationsCheck;

                customSpinner.LayoutParameters = optionLayoutParams;
                _layoutObservation.AddView(customSpinner);
                _layoutObservation.AddView(textViewDiv);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(AddDynamicCustomSpinner), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds or updates the save entry for the observation. The builders add a placeholder with
        /// a TaskObsID first, so their calls update that entry and keep its TaskObsID, which this
        /// method never sets.
        /// </summary>
        private void SetRecommendation(string value, int observationId, string RAGResult, string recommendation, int typeId)
        {
            try
            {
                var temprecomendation = _listRecommendations.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (temprecomendation == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = observationId.ConvertToString(), Value = value, RagResult = RAGResult, Recommendation = recommendation, TypeID = typeId });
                }
                else
                {
                    temprecomendation.Value = value;
                    temprecomendation.RagResult = RAGResult;
                    temprecomendation.Recommendation = recommendation;
                    temprecomendation.TypeID = typeId;
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(SetRecommendation), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds or updates a display entry. Checkbox entries are matched on Tag and Value, others
        /// on Tag alone. For example, checking values "A" and "B" on checkbox 7 gives two entries
        /// with Tag "7", while each new radio choice on observation 8 replaces its single entry.
        /// </summary>
        private void SetRecommendationForDisplay(string value, int observationId, string RAGResult, string recommendation, int typeId)
        {
            try
            {
                var temprecomendation = typeId == ((int)ObservationControl.CheckBoxWithRAG) ? _listRecommendationsToDisplay.SingleOrDefault(x => x.Tag == observationId.ConvertToString() && x.Value == value) : _listRecommendationsToDisplay.SingleOrDefault(x => x.Tag == observationId.ConvertToString());

                if (temprecomendation == null)
                {
                    _listRecommendationsToDisplay.Add(new Recommendations() { Tag = observationId.ConvertToString(), Value = value, RagResult = RAGResult, Recommendation = recommendation, TypeID = typeId });
                }
                else
                {
                    temprecomendation.Value = value;
                    temprecomendation.RagResult = RAGResult;
                    temprecomendation.Recommendation = recommendation;
                    temprecomendation.TypeID = typeId;
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(SetRecommendationForDisplay), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds the whole panel on every call. Entries with a null recommendation are skipped,
        /// and when none remain a single no-recommendation label is shown. Each label forwards
        /// edits to Cus_recommendationsCheck.
        /// </summary>
        private void ReloadRecommendations()
        {
            if (!_recommendationReloadFlag)
            {
                return;
            }

            var scrollView = FindViewById<ScrollView>(Resource.Id.ScollViewRecommedations);

            var dynamicLinearLayout = new LinearLayout(this);

            var recommendationscount = _listRecommendationsToDisplay.Count(x => x.Recommendation != null);

            // A ScrollView can hold only one direct child, so the old layout is removed before the
            // new one is added.
            scrollView.RemoveAllViews();

            dynamicLinearLayout.Orientation = Orientation.Vertical;
            dynamicLinearLayout.RemoveAllViews();
            dynamicLinearLayout.LayoutParameters = _dynamicLayoutMarginForLinear;

            if (recommendationscount == 0)
            {
                var textViewDiv = GenerateDivider();

                var customRecommendationLabel = new CustomRecommendationLabel(this, Constants.LABEL_NORECOMMENDATION, 0, "0", false)
                {
                    LayoutParameters = _dynamicLayoutMarginForLabel
                };

                dynamicLinearLayout.AddView(customRecommendationLabel);
                dynamicLinearLayout.AddView(textViewDiv);
                scrollView.AddView(dynamicLinearLayout);
                return;
            }

            foreach (var lstitem in _listRecommendationsToDisplay)
            {
                if (lstitem.Recommendation != null)
                {
                    var textViewDiv = GenerateDivider();

                    var customRecommendationLabel = new CustomRecommendationLabel(this, lstitem.Recommendation, lstitem.TypeID, lstitem.Value, true)
                    {
                        Tag = lstitem.Tag,
                        LayoutParameters = _dynamicLayoutMarginForLabel
                    };

                    customRecommendationLabel.GetRecommendationsEvent += Cus_recommendationsCheck;

                    dynamicLinearLayout.AddView(customRecommendationLabel);
                    dynamicLinearLayout.AddView(textViewDiv);
                }
            }

            scrollView.AddView(dynamicLinearLayout);
        }

        /// <summary>
        /// Photos and notes are counted per entity. A count of exactly 1 uses the singular text,
        /// and any other count, including 0, uses the plural constant.
        /// </summary>
        private void PhotoNoteCount()
        {
            var photoCount = PhotoData.PhotoCount(_entityId.ConvertToString());
            var txtPhotoCount = FindViewById<TextView>(Resource.Id.txtPhotoCount);
            txtPhotoCount.Text = $"{photoCount} {((photoCount == 1) ? Constants.MSG_SINGULARPHOTO : Constants.MSG_NOACCESSPHOTO)}";

            var noteCount = NotesData.NotesCount(_entityId.ToInt32());
            var txtNoteCount = FindViewById<TextView>(Resource.Id.txtNoteCount);
            txtNoteCount.Text = $"{noteCount} {((noteCount == 1) ? Constants.MSG_SINGULARNOTE : Constants.MSG_BUILDINGNOTE)}";
        }

        /// <summary>
        /// After validation passes, each save entry is stored or deleted by TaskObsID. The task is
        /// then updated with the comment and times, and the asset status is set, followed by the
        /// optional signature. Finally the activity finishes with Result.Ok. If validation fails it
        /// returns with the form still open.
        /// </summary>
        private void SaveData(string base64 = "")
        {
            try
            {
                if (!ValidateBeforeSave())
                {
                    return;
                }

                foreach (var recommendation in _listRecommendations)
                {
                    // For non-checkbox types, a null or empty Value means unanswered, and the
                    // stored response is deleted. Otherwise the value is stored as JSON with a
                    // single item.
                    if (recommendation.TypeID != (int)ObservationControl.CheckBoxWithRAG)
                    {
                        if (recommendation.Value.IsNullOrEmpty())
                        {
                            AssetTask.DeleteTaskResponseData(new Asset_Response { AssetID = _assetId, TaskObsID = recommendation.TaskObsID });
                        }
                        else
                        {
                            AssetTask.SaveAssetResponseData(new Asset_Response { RAGResult = recommendation.RagResult, Response = ConvertRecommendationsToJson(recommendation), AssetID = _assetId, TaskObsID = recommendation.TaskObsID });
                        }
                    }
                    else
                    {
                        ResponseModel list = recommendation.Value.ConvertJsonToObject<ResponseModel>();

                        if (list == null)
                        {
                            AssetTask.DeleteTaskResponseData(new Asset_Response { AssetID = _assetId, TaskObsID = recommendation.TaskObsID });
                        }
                        else
                        {
                            // A checkbox takes Red when any of its displayed values is Red,
                            // otherwise Default when any is Default, otherwise Unknown. For
                            // example, one Red and one Default value give Red.
                            var rec_list = _listRecommendationsToDisplay.Where(x => x.Tag == recommendation.Tag).GroupBy(x => x.RagResult);

                            if (rec_list.Any(x => x.Key.Trim().StringEquals(RAG.RedStatusColour.GetRAGText())))
                            {
                                recommendation.RagResult = RAG.RedStatusColour.GetRAGText();
                            }
                            else if (rec_list.Any(x => x.Key.Trim().StringEquals(RAG.DefaultStausColour.GetRAGText())))
                            {
                                recommendation.RagResult = RAG.DefaultStausColour.GetRAGText();
                            }
                            else
                            {
                                recommendation.RagResult = RAG.UnknownStatusColour.GetRAGText();
                            }

                            // Copies each checked value's current recommendation from the display
                            // list into the JSON, including edits made in the panel.
                            foreach (var listvalue in list.Values)
                            {
                                if (_listRecommendationsToDisplay.Count != 0)
                                {
                                    var item = _listRecommendationsToDisplay.SingleOrDefault(x => x.Tag == recommendation.Tag && x.Value == listvalue.Value);

                                    if (item != null)
                                    {
                                        listvalue.Recommendation = item.Recommendation;
                                    }
                                }
                            }

                            AssetTask.SaveAssetResponseData(new Asset_Response { RAGResult = recommendation.RagResult, Response = list.ConvertObjectToJson(), AssetID = _assetId, TaskObsID = recommendation.TaskObsID });
                        }
                    }
                }
                var asset = AssetsData.GetAssetByID(_assetId);

                // Single quotes are doubled, so a comment like it's is stored as it''s. UpdateTask
                // runs before GetTaskRemainCount, so the count is taken after this task's status
                // changes.
                AssetTask.UpdateTask(_taskId, Constants.COMPLETEAUDIT, FindViewById<EditText>(Resource.Id.txtComment).Text.StringReplace("'", "''"), _started, DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC));

                // The asset becomes complete only when no tasks remain for it, and its no-access
                // record is cleared then. Otherwise it is marked in process.
                if (AssetTask.GetTaskRemainCount(_assetId) == 0)
                {
                    asset.AssetStatusID = Constants.COMPLETEAUDIT;
                    AssetNoAccess.DeleteNoAccess(_entityId);
                }
                else
                {
                    asset.AssetStatusID = (int)TaskStatus.Process;
                }

                AssetsData.UpdateAsset(asset);

                // A signature is stored only when a non-empty base64 string came back. The
                // FirstUser result passes an empty string.
                if (!base64.IsNullOrEmpty())
                {
                    SaveSignature(new Signature { TaskID = _taskId, SignatureBase = base64 });
                }

                MessageBox("Task Completed");

                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex) when (ex != null)
            {
                // On failure the activity still finishes, and the exception message is shown to
                // the user.
                Finish();
                Logger.LogException(this.ActivityName(), nameof(SaveData), ex.Message, ex, ex.StackTrace);
                MessageBox(ex.Message);
            }
        }

        /// <summary>
        /// Walks the save entries in numeric Tag order and checks each matching control's
        /// IsValidate. The first failure highlights its divider and shows its message. Every later
        /// entry only has its highlight cleared, so one message appears per call. An entry with an
        /// unknown TypeID is skipped without touching its divider.
        /// </summary>
        private bool ValidateBeforeSave(bool showValidationMessage = true)
        {
            if (_listRecommendations == null)
            {
                return false;
            }

            var validationStatus = true;
            var subValidationStatus = true;
            var flagValidation = true;
            var errorMessage = string.Empty;

            // Tags are strings, so converting to int keeps screen order. For example, "3", "10"
            // and "12" would otherwise sort as "10", "12", "3".
            foreach (var recommendation in _listRecommendations.OrderBy(x => x.Tag.ToInt32()))
            {
                if (validationStatus)
                {
                    switch ((ObservationControl)recommendation.TypeID)
                    {
                        case ObservationControl.SpinnerWithRAG:
                            {
                                var controlLayout = FindViewById<CustomSpinner>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;
                                break;
                            }
                        case ObservationControl.CheckBoxWithRAG:
                            {
                                var controlLayout = FindViewById<CustomCheckBox>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;

                                if (!subValidationStatus)
                                {
                                    errorMessage = controlLayout.ErrorMessage;
                                }
                                break;
                            }

                        case ObservationControl.SpinerWithNone:
                            {
                                var controlLayout = FindViewById<CustomSpinner>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;
                                break;
                            }
                        case ObservationControl.TextBoxWithNone:
                            {
                                var controlLayout = FindViewById<CustomEditText>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;

                                if (!subValidationStatus)
                                {
                                    errorMessage = controlLayout.ErrorMessage;
                                }
                                break;
                            }
                        case ObservationControl.NumberStepperWithNone:
                            {
                                var controlLayout = FindViewById<CustomEditText>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;

                                if (!subValidationStatus)
                                {
                                    errorMessage = controlLayout.ErrorMessage;
                                }
                                break;
                            }
                        case ObservationControl.RadioButtonWithRAG:
                            {
                                var controlLayout = FindViewById<CustomRadioButtonList>(recommendation.Tag.ToInt32());
                                subValidationStatus = controlLayout.IsValidate;

                                break;
                            }
                        default:
                            {
                                // Only this entry skips the marking step below, and the flag is
                                // reset after it.
                                flagValidation = false;
                                break;
                            }
                    }
                }
                else
                {
                    // Once a failure has been found, later entries get their highlight cleared, so
                    // a highlight left from an earlier attempt does not remain.
                    SetValidation(false, recommendation.Tag);

                    continue;
                }

                if (flagValidation)
                {
                    if (!subValidationStatus)
                    {
                        validationStatus = false;
                        // subValidation true forces the highlight even for a control whose divider
                        // is not marked mandatory.
                        SetValidation(true, recommendation.Tag, true);

                        if (showValidationMessage)
                        {
                            Util.MessageBox(this, errorMessage.IsNullOrEmpty() ? Constants.MSG_SELECTITEMS : errorMessage);
                        }
                    }
                    else
                    {
                        SetValidation(false, recommendation.Tag);
                    }
                }
                else
                {
                    flagValidation = true;
                }
            }

            return validationStatus;
        }

        /// <summary>
        /// Uses the same checks as OnActivityResult, but at creation time. Starting updates here
        /// lets fixes arrive through OnLocationChanged while the form is being filled in, before
        /// OnActivityResult reads _location.
        /// </summary>
        private void StartGpsLocationCheck()
        {
            if (AssetsData.CheckLatLangForBuilding(_assetId))
            {
                if (string.IsNullOrWhiteSpace(Settings.Secure.GetString(ContentResolver, Settings.Secure.LocationProvidersAllowed)))
                {
                    Util.MessageBox(this, Constants.MSG_ENABLEGPS);

                    StartActivityForResult(new Intent(Settings.ActionLocationSourceSettings), Constants.SYS_GPSSETTINGS);

                    return;
                }

                StartGps();
            }
        }

        /// <summary>
        /// Validation runs, with messages, before the signature screen opens. The signature is
        /// optional, and its base64 result comes back in OnActivityResult under
        /// ACT_SIGNATUREACTIVITY.
        /// </summary>
        private void ButtonSign_Click(object sender, EventArgs e)
        {
            if (ValidateBeforeSave())
            {
                var intentsignature = new Intent(this, typeof(SignatureActivity));
                intentsignature.PutExtra(Constants.PARAM_MIMETYPE, (int)MIMEType.Base64);
                intentsignature.PutExtra(Constants.PARAM_MANDATORY, false);

                StartActivityForResult(intentsignature, Constants.ACT_SIGNATUREACTIVITY);
            }
        }

        /// <summary>
        /// Opens the entity's notes list. When it closes, OnActivityResult runs with this request
        /// code, and any code other than the signature and GPS-settings codes refreshes the counts.
        /// </summary>
        private void OpenNotes(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(NotesListActivity));

            intent.PutExtra(Constants.PARAM_ENTITYID, _entityId.ConvertToString());
            intent.PutExtra(Constants.PARAM_SUBHEADING, this._address);
            intent.PutExtra(Constants.PARAM_TASKID, this._taskId);
            intent.PutExtra(Constants.PARAM_HEADING, Constants.HEADING_ASSETNOTELIST);
            intent.PutExtra(Constants.PARAM_MENUVISIBILITY, false);

            StartActivityForResult(intent, Constants.ACT_NOTESLISTACTIVITY);
        }

        /// <summary>
        /// Opens the entity's photo list with the asset photo limit and its error message. When it
        /// closes, the counts are refreshed the same way as for notes.
        /// </summary>
        private void OpenCamera(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(PhotoListActivity));
            intent.PutExtra(Constants.PARAM_ENTITYID, _entityId.ConvertToString());
            intent.PutExtra(Constants.PARAM_TASKID, this._taskId);
            intent.PutExtra(Constants.PARAM_SUBHEADING, this._address);
            intent.PutExtra(Constants.PARAM_MAXCOUNT, Constants.COUNT_ASSETMAXPHOTO);
            intent.PutExtra(Constants.PARAM_HEADING, Constants.HEADING_ASSETPHOTOLIST);
            intent.PutExtra(Constants.PARAM_MAXCOUNTERRORMSG, Constants.ALERT_MAXIMUMASSETPHOTOSREACHED);
            intent.PutExtra(Constants.PARAM_MENUVISIBILITY, false);

            StartActivityForResult(intent, Constants.ACT_PHOTOLISTACTIVITY);
        }

        /// <summary>
        /// With an observation id, the divider's Id is that id plus MAGICNUMBER_NINETHOUSAND and
        /// its Tag is a boxed mandatory flag; SetValidation depends on both. For example,
        /// observation 42 gets Id 42 plus that offset. The panel's dividers use the default -1 and
        /// get neither.
        /// </summary>
        private TextView GenerateDivider(int id = -1, bool mandatory = true)
        {
            var textViewdiv = new TextView(this);

            if (id != -1)
            {
                textViewdiv.Id = id + Constants.MAGICNUMBER_NINETHOUSAND;
                textViewdiv.Tag = mandatory;
            }

            textViewdiv.SetPadding(0, 1, 0, 1);

            this.ChangeTextViewColor(textViewdiv, Resource.Color.cardview_shadow_end_color);

            textViewdiv.LayoutParameters = _dynamicLayoutMarginForDivider;

            return textViewdiv;
        }

        /// <summary>
        /// Handles recommendation edits from spinners and panel labels. Existing entries get only
        /// the new recommendation text. When an entry is missing, the passed object itself is
        /// added, so one instance can sit in both lists and an update through either list changes
        /// both.
        /// </summary>
        private void Cus_recommendationsCheck(Recommendations recommendation)
        {
            try
            {
                var tempRecommendation = _listRecommendations.SingleOrDefault(x => x.Tag == recommendation.Tag);

                if (tempRecommendation == null)
                {
                    _listRecommendations.Add(recommendation);
                }
                else
                {
                    tempRecommendation.Recommendation = recommendation.Recommendation;
                }

                var tempRecommendationDisplay = recommendation.TypeID == ((int)ObservationControl.CheckBoxWithRAG) ? _listRecommendationsToDisplay.SingleOrDefault(x => x.Tag == recommendation.Tag && x.Value == recommendation.Value) : _listRecommendationsToDisplay.SingleOrDefault(x => x.Tag == recommendation.Tag);

                if (tempRecommendationDisplay == null)
                {
                    _listRecommendationsToDisplay.Add(recommendation);
                }
                else
                {
                    tempRecommendationDisplay.Recommendation = recommendation.Recommendation;
                }

                ReloadRecommendations();
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_recommendationsCheck), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// flag true means mark this divider invalid with the border drawable, and false means
        /// restore the normal colour. Marking happens only for mandatory observations or when
        /// subValidation is set, while clearing always happens.
        /// </summary>
        private void SetValidation(bool flag, string tag, bool subValidation = false)
        {
            // This must land on the divider GenerateDivider built for the same observation, which
            // sets its Id from the observation id plus the same offset.
            var dividerId = tag.ToInt32() + Constants.MAGICNUMBER_NINETHOUSAND;
            var mandatory = false;

            try
            {
                // This throws when no view has that id or its Tag is not a boxed bool. The empty
                // catch then leaves mandatory false, so the divider is treated as not mandatory.
                mandatory = (bool)FindViewById<TextView>(dividerId).Tag;
            }
            catch (Exception ex) when (ex != null)
            {
            }

            // `|` binds tighter than `||`, so this reads (mandatory or subValidation) or not flag.
            // For example, emptying an optional text box gives flag true with both others false,
            // so nothing changes.
            if (mandatory | subValidation || !flag)
            {
                this.ChangeTextViewColor(dividerId, flag ? Resource.Drawable.customborder : Resource.Color.cardview_shadow_end_color);
            }
        }

        /// <summary>
        /// json is the full set of checked values, while value, rec and rag describe the option
        /// that was toggled. The save entry gets the new JSON with a placeholder RAG, the display
        /// entry for that value is upserted, and on uncheck it is then removed.
        /// </summary>
        private void Cus_GetCheckedValues(string tag, string json, string value, string rec, string rag, bool isChecked)
        {
            try
            {
                SetRecommendation(json, tag.ToInt32(), RAG.UnknownStatusColour.GetRAGText(), null, (int)ObservationControl.CheckBoxWithRAG);
                SetRecommendationForDisplay(value, tag.ToInt32(), rag, rec, (int)ObservationControl.CheckBoxWithRAG);

                ReloadRecommendations();
                // An empty or whitespace JSON means nothing is checked, which marks the divider
                // when the observation is mandatory.
                SetValidation(string.IsNullOrWhiteSpace(json), tag);

                //uncheck
                if (!isChecked)
                {
                    _listRecommendationsToDisplay.RemoveAll(x => x.Tag == tag && x.Value == value);
                    return;
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_GetCheckedValues), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates the display list and the save list, then redraws the panel. An empty or
        /// whitespace value marks the divider when mandatory.
        /// </summary>
        private void Cus_GetIntegerText(string value, int observationId, string RAGResult, string recommendation, int typeId)
        {
            try
            {
                SetRecommendationForDisplay(value, observationId, RAGResult, recommendation, typeId);
                SetRecommendation(value, observationId, RAGResult, recommendation, typeId);
                ReloadRecommendations();

                SetValidation(string.IsNullOrWhiteSpace(value), observationId.ConvertToString());
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_GetIntegerText), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Only the save list changes, so the recommendation panel is not redrawn for text answers.
        /// </summary>
        private void Cus_GetText(string value, int observationId, string RAGResult, string recommendation, int typeId)
        {
            try
            {
                SetRecommendation(value, observationId, RAGResult, recommendation, typeId);
                SetValidation(value.Trim().IsNullOrEmpty(), observationId.ConvertToString());
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_GetText), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Updates only Value and RAG, keeping the entry's recommendation and TypeID. The spinner's
        /// recommendations arrive separately through RecommendationsEvent.
        /// </summary>
        private void Cus_GetOption(string tag, Option option)
        {
            try
            {
                var recommendationValue = _listRecommendations.SingleOrDefault(x => x.Tag == tag);

                if (recommendationValue == null)
                {
                    _listRecommendations.Add(new Recommendations() { Tag = tag, Value = option.Value, RagResult = option.RAGResult });
                }
                else
                {
                    recommendationValue.Value = option.Value;
                    recommendationValue.RagResult = option.RAGResult;
                }

                SetValidation(option.Value.IsNullOrEmpty(), tag);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_GetOption), ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Both lists take the chosen option's value, RAG and recommendation, and the panel is
        /// redrawn, so it always shows the current choice's recommendation.
        /// </summary>
        private void Cus_GetRadioBtnOption(string tag, Option option)
        {
            try
            {
                SetRecommendation(option.Value, tag.ToInt32(), option.RAGResult, option.Recommendation, (int)ObservationControl.RadioButtonWithRAG);
                SetRecommendationForDisplay(option.Value, tag.ToInt32(), option.RAGResult, option.Recommendation, (int)ObservationControl.RadioButtonWithRAG);

                ReloadRecommendations();
                SetValidation(option.Value.IsNullOrEmpty(), tag);
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException(this.ActivityName(), nameof(Cus_GetRadioBtnOption), ex.Message, ex, ex.StackTrace);
            }
        }

        private void MessageBox(string msg)
        {
            Util.MessageBox(this, msg);
        }

        /// <summary>
        /// A result of 0 from GetSignature leads to an insert. Any other result updates the task's
        /// existing signature row.
        /// </summary>
        private void SaveSignature(Signature signature)
        {
            if (AssetTask.GetSignature(_taskId) == 0)
            {
                AssetTask.SaveSignature(signature);
            }
            else
            {
                AssetTask.UpdateSignature(signature);
            }
        }

        /// <summary>
        /// Produces a ResponseModel with a single Value. AddDynamicControls reads the same shape
        /// back later and uses Values[0] to restore the control.
        /// </summary>
        private string ConvertRecommendationsToJson(Recommendations recommendations)
        {
            return (new ResponseModel
            {
                Values = new List<Response>
                {
                    new Response()
                    {
                        Value = recommendations.Value,
                        Recommendation = recommendations.Recommendation,
                        RAGResult = recommendations.RagResult
                    } }
            }).ConvertObjectToJson();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// The response JSON describes one ResponseItem, so the list always has exactly one
        /// element.
        /// </summary>
        private static List<ResponseItem> GetAssetResponseData(string json)
        {
            var responseItems = new List<ResponseItem>
            {
                json.ConvertJsonToObject<ResponseItem>()
            };

            return responseItems;
        }

        /// <summary>
        /// Asks the geolocator plugin for a fresh position and stores it in _position, where
        /// OnActivityResult reads it after the await.
        /// </summary>
        public async Task GetCurrenLocation()
        {
            _position = await CrossGeolocator.Current.GetPositionAsync();
        }

        /// <summary>
        /// Does nothing until StartGps has enabled GPS, or once a fix exists. Otherwise it
        /// registers for updates on the chosen provider, or on GPS when none was chosen, then reads
        /// that provider's last known fix.
        /// </summary>
        public void UpdateLocation()
        {
            try
            {
                if (_isGPSEnabled && _location == null)
                {
                    _locationManager.RequestLocationUpdates(_locationProvider ?? LocationManager.GpsProvider, 1, MIN_DISTANCE_CHANGE_FOR_UPDATES, this);

                    if (_locationManager != null)
                    {
                        _location = _locationManager.GetLastKnownLocation(_locationProvider ?? LocationManager.GpsProvider);
                    }
                }
            }
            catch (Exception ex) when (ex != null)
            {
                Logger.LogException("AssetCompletion", "UpdateLocation", string.Empty, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Prefers the best enabled provider with fine accuracy and registers for every update with
        /// no minimum time or distance. With no best provider, it takes the first acceptable one
        /// and pushes its last known fix into OnLocationChanged. _isGPSEnabled reflects the GPS
        /// provider, whichever provider was used.
        /// </summary>
        private void StartGps()
        {
            _locationManager = (LocationManager)this.GetSystemService(Context.LocationService);

            var criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine
            };

            var bestProvider = _locationManager.GetBestProvider(criteriaForLocationService, true);

            if (bestProvider != null)
            {
                _locationManager.RequestLocationUpdates(bestProvider, 0, 0, this);
            }
            else
            {
                IList<string> acceptableLocationProviders = _locationManager.GetProviders(criteriaForLocationService, true);
                if (acceptableLocationProviders.Any())
                {
                    _locationProvider = acceptableLocationProviders.First();

                    OnLocationChanged(_locationManager.GetLastKnownLocation(_locationProvider));
                }
            }

            _isGPSEnabled = _locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        /// <summary>
        /// Removes this listener's updates. It does nothing when StartGps has never run, because
        /// the manager is still null then.
        /// </summary>
        public void StopUsingGPS()
        {
            if (_locationManager != null)
            {
                _locationManager.RemoveUpdates(this);
            }
        }

        /// <summary>
        /// A null location is ignored, so the last non-null fix stays. StartGps can pass null when
        /// a provider has no last known location.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                this._location = location;
            }
        }

        /// <summary>
        /// These three callbacks are required by ILocationListener, and the activity takes no
        /// action on provider or status changes.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        #endregion Public Methods
    }
}
