/*
 * Shows a screen where the user records why an asset could not be accessed, using a reason picked
 * from a spinner, a required comment and optional photos. OnCreate resolves the entity from the
 * asset id in the intent, shows the photo count, and loads the reason list along with any record
 * already saved for that entity. The save button checks the reason and then the comment, and asks
 * for confirmation. The answer goes to SaveNoAccess, which stores the reason record and, only on a
 * positive answer, also marks the asset task and the asset as no access. The camera views open the
 * shared photo list, and the count is re-read when that list returns.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;
using Eldavel.Mobile.Shared.Droid;
using static Eldavel.Mobile.Shared.Droid.Util;
using static Android.App.ActivityExtensions;
using Eldavel.Mobile.Shared.Logging;
using System.Collections.Generic;
using Eldavel.Mobile.Models;
using System.Linq;
using Eldavel.Mobile.Data;
namespace Eldavel.Mobile.TM.Droid
{
    [Activity(Label = "NoAccessAssetActivity")]
    public class NoAccessAssetActivity : Activity
    {
        static string ActivityName(Activity activity) => activity.ActivityName();
        #region "Member control variables"
        /// <summary>
        /// Asset id from the intent's "assetid" extra, or -1 when the extra is absent. It is used
        /// to find the entity and, on a confirmed save, to update the task and the asset.
        /// </summary>
        private int _assetId;
        /// <summary>
        /// Entity id that photos and the no-access record are stored against. OnCreate closes the
        /// screen when the lookup gives 0.
        /// </summary>
        private int _entityId;
        private TextView _txtPhotoCount;
        /// <summary>
        /// Reason list with a placeholder inserted at index 0 (ReasonID -1), so each spinner
        /// position is also an index into this list.
        /// </summary>
        private List<NoAccessReason> _noAccessReasonList;
        #endregion
        #region "Activity Event Overrides"
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NoAccessAssetLayout);
            try
            {
                _assetId = Intent.GetIntExtra("assetid", -1);
                string subheading = Intent.GetStringExtra("subheading");
                ActionBarActivity act = new ActionBarActivity(this, Constants.HEADING_NOACCESSASSETTITLE, subheading.IsNullOrEmpty() ? string.Empty : subheading)
                {
                    MenuVisibility = false
                };
                // The title text shown in the action bar is written back into this activity's own
                // intent under "actionBarTitle".
                Intent.PutExtra("actionBarTitle", act.TitleTextView.Text);
                _entityId = AssetsData.GetEntityIdByAssetId(_assetId);
                // An entity id of 0 means no entity was found; a message is shown and the screen
                // closes, so nothing is saved against entity 0.
                if (_entityId == 0)
                {
                    MessageBox(this, Constants.MSG_EMPTYINTENT);
                    Finish();
                    return;
                }
                int photoCount = PhotoData.PhotoCount(_entityId.ConvertToString());
                LinearLayout noaccessasset_camerasymbol = FindViewById<LinearLayout>(Resource.Id.noaccessasset_camerasymbol);
                ImageView imgCameraCount = FindViewById<ImageView>(Resource.Id.noaccessasset_imageCamera);
                TextView txt_photocount = FindViewById<TextView>(Resource.Id.noaccessasset_photocount);
                Button btn_save = FindViewById<Button>(Resource.Id.btnnoaccessasset_savebutton);
                Spinner spnr_reason = FindViewById<Spinner>(Resource.Id.spnrnoaccessasset_reason);
                EditText edt_comment = FindViewById<EditText>(Resource.Id.txtnoaccessasset_comment);
                _txtPhotoCount = FindViewById<TextView>(Resource.Id.noaccessasset_txtphotocnt_cmrsymb);
                // For example, a count of 1 uses the singular message, while 0 or 3 use the other
                // message.
                _txtPhotoCount.Text = photoCount.ConvertToString() + " " + (photoCount == 1 ? Constants.MSG_SINGULARPHOTO : Constants.MSG_NOACCESSPHOTO);
                // Must run after _entityId is set, because it looks up the saved no-access record
                // for that entity.
                LoadNoAccessAssetDetails();
                btn_save.Click += BtnSave_Click;
                noaccessasset_camerasymbol.Click += BtnCamera_Click;
                imgCameraCount.Click += BtnCamera_Click;
                txt_photocount.Click += BtnCamera_Click;
                edt_comment.TextChanged += CommentTextChange;
                spnr_reason.ItemSelected += SelectedItem;
            }
            catch (Exception ex)
            {
                // A failure anywhere above is only logged, and the activity stays open with
                // whatever views were already set up.
                Logger.LogException(ActivityName(this), "OnCreate", ex.Message, ex, ex.StackTrace);
            }
        }
        void CommentTextChange(object s, EventArgs e)
        {
            try
            {
                // The validation text view is shared by both checks, so typing any comment text
                // hides whichever warning is showing and resets the comment label colour.
                string Comments = FindViewById<EditText>(Resource.Id.txtnoaccessasset_comment).Text;
                if (!Comments.IsNullOrEmpty())
                {
                    TextView reasonTxt = FindViewById<TextView>(Resource.Id.validation_reason);
                    reasonTxt.Visibility = ViewStates.Invisible;
                    reasonTxt.Text = string.Empty;
                    this.ChangeTextViewColor(Resource.Id.commenttext, Resource.Color.textcolor);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "CommentTextChange", ex.Message, ex, ex.StackTrace);
            }
        }
        void SelectedItem(object s, EventArgs e)
        {
            try
            {
                // Position 0 is the placeholder. Picking any real reason hides the shared
                // validation text and resets the reason label colour.
                int? index = (s as Spinner)?.SelectedItemPosition;
                if (index != 0)
                {
                    TextView reasonTxt = FindViewById<TextView>(Resource.Id.validation_reason);
                    this.ChangeTextViewColor(Resource.Id.spinntext, Resource.Color.textcolor);
                    reasonTxt.Text = string.Empty;
                    reasonTxt.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "SelectedItem", ex.Message, ex, ex.StackTrace);
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // Leaves without saving anything but still returns Result.Ok to the calling
                // activity.
                MessageBox(this, Constants.ALERT_NOTHINGSAVED);
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "OnBackPressed", ex.Message, ex, ex.StackTrace);
            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                // The count is re-read from PhotoData whatever the result code, because photos may
                // have been added or removed in the photo list.
                if (requestCode == Constants.ACT_PHOTOLISTACTIVITY)
                {
                    int photoCount = PhotoData.PhotoCount(_entityId.ConvertToString());
                    _txtPhotoCount.Text = photoCount.ConvertToString() + " " + (photoCount == 1 ? Constants.MSG_SINGULARPHOTO : Constants.MSG_NOACCESSPHOTO);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "OnActivityResult", ex.Message, ex, ex.StackTrace);
            }
        }
        #endregion

        #region "Save Event Handlers"
        void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the soft keyboard when a view has focus, using that view's window token.
                if (CurrentFocus != null)
                {
                    var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(Activity.InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
                int selindex = FindViewById<Spinner>(Resource.Id.spnrnoaccessasset_reason).SelectedItemPosition;
                // Position 0 gives the placeholder's ReasonID of -1, which fails the first check
                // below.
                int ReasonId = _noAccessReasonList[selindex].ReasonID;
                string Comment = FindViewById<EditText>(Resource.Id.txtnoaccessasset_comment).Text;
                TextView validateReasonTxt = FindViewById<TextView>(Resource.Id.validation_reason);
                // The checks run in order and only the first failure is shown: reason first, then
                // comment. A comment made only of whitespace counts as empty.
                if (ReasonId < 0)
                {
                    validateReasonTxt.Visibility = ViewStates.Visible;
                    validateReasonTxt.Text = Constants.VALIDATION_SELECTREASON;
                    this.ChangeTextViewColor(Resource.Id.spinntext, Resource.Color.redish);
                }
                else if (string.IsNullOrWhiteSpace(Comment))
                {
                    validateReasonTxt.Visibility = ViewStates.Visible;
                    validateReasonTxt.Text = Constants.VALIDATION_COMPLETECOMMENTS;
                    this.ChangeTextViewColor(Resource.Id.commenttext, Resource.Color.redish);
                    this.ChangeTextViewColor(Resource.Id.spinntext, Resource.Color.textcolor);
                }
                else
                {
                    this.ChangeTextViewColor(Resource.Id.spinntext, Resource.Color.textcolor);
                    this.ChangeTextViewColor(Resource.Id.commenttext, Resource.Color.textcolor);
                    validateReasonTxt.Visibility = ViewStates.Invisible;
                    // Nothing is saved here; the dialog's yes/no answer is passed to
                    // ConfirmDialogResponse.
                    MessageBox(this, Constants.ALERT_CLOSETASKNOACCESSAUDIT, ConfirmDialogResponse);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "BtnSave_Click", ex.Message, ex, ex.StackTrace);
            }
        }
        void BtnCamera_Click(object sender, EventArgs e)
        {
            // Opens the shared photo list for this entity with a maximum photo count and the
            // message to show when it is reached. The request code lets OnActivityResult refresh
            // the count on return.
            Intent photoIntent = new Intent(this, typeof(Shared.Droid.PhotoListActivity));
            photoIntent.PutExtra("entityid", _entityId.ConvertToString());
            photoIntent.PutExtra("heading", Constants.HEADING_ASSETPHOTOLIST);
            photoIntent.PutExtra("maxcount", Constants.COUNT_ASSETMAXPHOTO);
            photoIntent.PutExtra("maxcounterrormsg", Constants.ALERT_MAXIMUMASSETPHOTOSREACHED);
            photoIntent.PutExtra("menuvisibility", false);
            StartActivityForResult(photoIntent, Constants.ACT_PHOTOLISTACTIVITY);
        }
        void SaveNoAccess(bool markNoAccess)
        {
            try
            {
                int ReasonId = 0;
                int selindex = FindViewById<Spinner>(Resource.Id.spnrnoaccessasset_reason).SelectedItemPosition;
                // Position 0 would be stored as ReasonId 0 rather than the placeholder's -1. The
                // checks in BtnSave_Click stop a save with the placeholder selected before this
                // method is reached.
                if (selindex != 0)
                {
                    ReasonId = _noAccessReasonList[selindex].ReasonID;
                }
                string Comment = FindViewById<EditText>(Resource.Id.txtnoaccessasset_comment).Text;
                // One timestamp is used for both the reason record and the task update, so the two
                // stored times match.
                DateTime TimeStamp = DateTime.Now;
                EntityNoAccess EntityNoAccess = new EntityNoAccess()
                {
                    EntityId = _entityId,
                    ReasonId = ReasonId,
                    TimeStamp = TimeStamp,
                    Comment = Comment
                };

                //save the reason
                AssetNoAccess.InsertOrUpdateNoAccessReason(EntityNoAccess);
                // The reason and comment are saved even when the answer is false. Only true also
                // updates the asset task and sets the asset's status to NOACCESS.
                if (markNoAccess)
                {
                    AssetTask.UpdateAssetTaskNoAccess(_assetId, TimeStamp.ToDateTimeString(Constants.FORMAT_DATETIMESYNC));
                    Asset asset = AssetsData.GetAssetByID(_assetId);
                    asset.AssetStatusID = Constants.NOACCESS;
                    AssetsData.UpdateAsset(asset);
                    MessageBox(this, Constants.ALERT_TASKNOACCESS);
                }
                // Reached after either answer. If any step above throws, the exception is logged
                // and the screen stays open.
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "SaveNoAccess", ex.Message, ex, ex.StackTrace);
            }
        }
        private void ConfirmDialogResponse(bool response)
        {
            try
            {
                // The response is the confirmation dialog's answer, and it decides whether the
                // asset is marked as no access.
                SaveNoAccess(response);
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "ConfirmDialogResponse", ex.Message, ex, ex.StackTrace);
            }
        }
        #endregion
        #region "Load and Helpers"
        void LoadNoAccessAssetDetails()
        {
            try
            {
                // The placeholder is inserted into the list object that
                // AssetNoAccess.NoAccessReasons returns.
                _noAccessReasonList = AssetNoAccess.NoAccessReasons;
                _noAccessReasonList.Insert(0, new NoAccessReason { ReasonID = -1, ReasonDescription = Constants.DROPDOWN_SELECTREASON });
                Spinner spnrNoAccess = FindViewById<Spinner>(Resource.Id.spnrnoaccessasset_reason);
                // The adapter lists descriptions in list order, so spinner position i shows the
                // reason at _noAccessReasonList[i].
                ArrayAdapter<string> idTypeArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItem, Resource.Id.reason, _noAccessReasonList.Select(x => x.ReasonDescription).ToList());
                spnrNoAccess.Adapter = idTypeArrayAdapter;
                // When a record already exists for this entity, its reason and comment fill the
                // form so the user can edit them before saving again.
                EntityNoAccess EntityNoAccess = AssetNoAccess.GetSysNoAccessByEntityId(_entityId);
                if (EntityNoAccess != null)
                {
                    int index;
                    // If the saved reason is no longer in the list, FirstOrDefault gives null,
                    // IndexOf gives -1, and the placeholder at 0 is selected instead.
                    index = _noAccessReasonList.IndexOf(_noAccessReasonList.FirstOrDefault(x => x.ReasonID == EntityNoAccess.ReasonId));
                    FindViewById<Spinner>(Resource.Id.spnrnoaccessasset_reason).SetSelection(Math.Max(index, 0));
                    FindViewById<EditText>(Resource.Id.txtnoaccessasset_comment).Text = EntityNoAccess.Comment;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ActivityName(this), "LoadNoAccessAssetDetails", ex.Message, ex, ex.StackTrace);
            }
        }
        #endregion
    }
}
