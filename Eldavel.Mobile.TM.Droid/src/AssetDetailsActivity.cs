/*
 * Shows one asset, chosen by the "assetid" intent extra, as a list of its tasks between a header
 * of asset fields and a footer that leads to no-access reporting. LoadControls rebuilds the task
 * adapter and refreshes the header from the data layer; it runs at creation and again in
 * OnActivityResult, so changes saved by other screens show on return. The barcode flow runs from
 * the confirm or add button to the barcode scan activity, then OnActivityResult, then
 * ConfirmBarcode. ConfirmBarcode either marks the asset confirmed or asks through a dialog to
 * change the barcode, and ChangeBarcode and OverrideAssetRequest then save the new code together
 * with an asset request record. The fields _scannedBarcode, _assetStatus and _onClickErrorMsg
 * carry state between these steps and the click handlers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Android;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;
using Eldavel.Mobile.TM.Droid.Adapters;
using System;

namespace Eldavel.Mobile.TM.Droid
{
    [Activity(Label = "AssetDetails")]
    public class AssetDetailsActivity : Activity, ICustomClickEventListener
    {
        /// <summary>
        /// Header view inflated once in OnCreate and attached to the list only while the list has
        /// no header, so LoadControls can rerun without stacking copies; its buttons keep the click
        /// handlers wired in OnCreate.
        /// </summary>
        private View _header;
        /// <summary>
        /// Footer view that opens the no-access screen; LoadControls gives it the height of the
        /// first task row.
        /// </summary>
        private View _footer;
        /// <summary>
        /// _assetId comes from the intent and keys every data lookup here; _assetStatus is
        /// refreshed by LoadControls from the asset's status id, 0 when that id is null.
        /// </summary>
        private int _assetId, _assetStatus;
        /// <summary>
        /// Code returned by the last scan; the dialog callbacks ChangeBarcode and
        /// OverrideAssetRequest read it after ConfirmBarcode has already returned.
        /// </summary>
        private string _scannedBarcode;
        /// <summary>
        /// Non-empty when the asset is marked no access or fully audited; LoadControls sets it, and
        /// the footer and task click handlers check it before navigating.
        /// </summary>
        private string _onClickErrorMsg = string.Empty;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AssetDetailsLayout);
            // The progress dialog is dismissed both at the end of the try and in the catch, so a
            // failure while wiring views does not leave it showing.
            var dialog = Shared.Droid.Util.ShowProgressDialog(this);
            dialog.Show();
            try
            {
                // Defaults to 0 when the extra is missing.
                this._assetId = Intent.GetIntExtra("assetid", 0);
                AssetRecord asset = AssetsData.GetAssetDetailById(this._assetId);
                if (asset == null)
                    Finish();
                // Inflated without a parent so LoadControls can attach them later as list header
                // and footer.
                this._header = LayoutInflater.Inflate(Resource.Layout.AssetDetailsHeader, null, false);
                this._footer = LayoutInflater.Inflate(Resource.Layout.asset_details_footer, null, false);
                Button sampleButton = this._header.FindViewById<Button>(Resource.Id.sampleButton);
                Button deleteButton = this._header.FindViewById<Button>(Resource.Id.deleteButton);
                Button confirmButton = this._header.FindViewById<Button>(Resource.Id.confirmButton);
                ImageButton addButton = this._header.FindViewById<ImageButton>(Resource.Id.btnNewBarcode);
                // Handlers are attached once here; LoadControls only changes the text, visibility
                // and state of these same views.
                sampleButton.Click += BtnSample_Click;
                deleteButton.Click += deleteButton_Click;
                confirmButton.Click += confirmButton_Click;
                addButton.Click += AddButton_Click;
                this._footer.Click += NoAccess_Click;

                LoadControls();
                if (asset != null)
                {
                    // The subtitle is the asset name followed by the building text passed through
                    // GetSubStringAlongBracket with 20; the resulting title is stored back on the
                    // intent as "actionBarTitle".
                    ActionBarActivity actionbar = new ActionBarActivity(this, Constants.HEADING_ASSETDETAILSTITLE, asset.AssetName + " " + asset.Building.GetSubStringAlongBracket(20), -1) { MenuResourceId = Resource.Menu.navigation_menu_main };
                    Intent.PutExtra("actionBarTitle", actionbar.TitleTextView.Text);
                }
                dialog.Dismiss();
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "OnCreate", ex.Message, ex, ex.StackTrace);
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// Only a successful barcode scan gets special handling; any other result, such as a return
        /// from the task or no-access screens, just reloads the controls.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == Constants.ACT_BARCODEACTIVITY && resultCode == Result.Ok)
                {
                    Asset asset = AssetsData.GetAssetByID(this._assetId);
                    if (asset == null)
                        return;
                    // A null data intent leaves the scanned code null.
                    this._scannedBarcode = data?.GetStringExtra("code");
                    // The match test is plain string equality, so case and spacing must agree
                    // exactly; a match marks the asset confirmed and a mismatch prompts for a
                    // barcode change.
                    ConfirmBarcode(asset.Barcode == this._scannedBarcode, asset);
                }
                LoadControls();
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "OnActivityResult", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Every menu item shows the under-construction message before the base handling runs.
        /// </summary>
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            Shared.Droid.Util.MessageBox(this, Constants.MSG_PAGECONSTRUCTING, ToastLength.Short);
            return base.OnMenuItemSelected(featureId, item);
        }

        #region UI EVENTS

        private void deleteButton_Click(object s, EventArgs e)
        {
            Shared.Droid.Util.MessageBox(this, Constants.MSG_PAGECONSTRUCTING, ToastLength.Short);
        }

        /// <summary>
        /// A scan starts only when the asset has a real barcode; a stored value equal to the
        /// no-barcode constant, both trimmed and compared with StringEquals, shows a message
        /// instead. The scan result returns through OnActivityResult under ACT_BARCODEACTIVITY.
        /// </summary>
        private void confirmButton_Click(object s, EventArgs e)
        {
            try
            {
                Asset asset = AssetsData.GetAssetByID(this._assetId);
                if (asset.Barcode.Trim().StringEquals(Constants.NOBARCODE.Trim()))
                {
                    Shared.Droid.Util.MessageBox(this, "Barcode is not available", ToastLength.Short);
                    return;
                }
                StartActivityForResult(new Intent(this, typeof(BarcodeActivity)), Constants.ACT_BARCODEACTIVITY);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "confirmButton_Click", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// On a match, Flag is set to 1, the asset is saved and its tasks are signed off. On a
        /// mismatch the prompt uses the add text when the stored barcode is empty or the no-barcode
        /// value, otherwise the change text, followed by the scanned code in quotes; stored "A1"
        /// and scanned "B2" give the change text plus ' : "B2"?'. The user's answer goes to
        /// ChangeBarcode.
        /// </summary>
        private void ConfirmBarcode(bool result, Asset asset)
        {
            try
            {
                if (!result)
                {
                    string alertDialogMessage = ((string.IsNullOrEmpty(asset.Barcode) || asset.Barcode == null || asset.Barcode.StringEquals(Constants.NOBARCODE)) ? Constants.ALERT_ADDBARCODE : Constants.ALERT_CHANGEBARCODE) + " : \"" + this._scannedBarcode + "\"?";
                    Shared.Droid.Util.MessageBox(this, alertDialogMessage, new Shared.Droid.Util.ConformDailogDelegate(ChangeBarcode));
                }
                else
                {
                    // Flag 1 is the value ChangeButtonStatus reads to show the Confirmed state
                    // when LoadControls runs next in OnActivityResult.
                    asset.Flag = 1;
                    AssetsData.UpdateAsset(asset);
                    AssetTask.UpdateTaskSignOff(this._assetId);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "ConfirmBarcode", ex.Message, ex, ex.StackTrace);
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            // The answer to the add prompt goes to AddBarcode, which starts the scan only on
            // acceptance; the result then follows the same OnActivityResult path as the confirm
            // button.
            Shared.Droid.Util.MessageBox(this, Constants.ALERT_ADDBARCODE, new Shared.Droid.Util.ConformDailogDelegate(AddBarcode));
        }

        private void AddBarcode(bool result)
        {
            if (!result)
                return;
            StartActivityForResult(new Intent(this, typeof(BarcodeActivity)), Constants.ACT_BARCODEACTIVITY);
        }

        /// <summary>
        /// Rebuilds the task adapter on every call and fills the header from two lookups: the
        /// AssetRecord detail supplies the display text, and the Asset row supplies barcode, flag
        /// and status. An exception is logged and leaves the screen as far as it got.
        /// </summary>
        void LoadControls()
        {
            try
            {
                AssetRecord asset = AssetsData.GetAssetDetailById(this._assetId);
                if (asset != null)
                {
                    ListView tasksListview = FindViewById<ListView>(Resource.Id.tasksListview);
                    tasksListview.Adapter = new TaskListAdapter(this, AssetTask.GetTasks(this._assetId))
                    {
                        ClickEventListener = this
                    };
                    // The first task row is measured with unspecified size (both measure specs 0)
                    // and its height becomes the footer's minimum, so the footer matches a row;
                    // this runs only before the footer is first attached.
                    if (tasksListview.Adapter.Count > 0 && tasksListview.FooterViewsCount == 0)
                    {
                        View itemView = tasksListview.Adapter.GetView(0, null, null);
                        itemView.Measure(0, 0);
                        int itemHeight = itemView.MeasuredHeight;
                        this._footer.SetMinimumHeight(itemHeight);
                    }

                    // Header and footer are added only on the first load; later calls reuse the
                    // attached views.
                    if (tasksListview.HeaderViewsCount == 0)
                        tasksListview.AddHeaderView(this._header);
                    if (tasksListview.FooterViewsCount == 0)
                        tasksListview.AddFooterView(this._footer);
                    this._header.FindViewById<TextView>(Resource.Id.idText).Text = asset.AssetID.ConvertToString();
                    this._header.FindViewById<TextView>(Resource.Id.textViewType).Text = asset.AssetType;
                    this._header.FindViewById<TextView>(Resource.Id.textViewLocation).Text = asset.Space;
                    // A null barcode is shown as empty text.
                    this._header.FindViewById<EditText>(Resource.Id.editBarcode).Text = asset.Barcode ?? string.Empty;
                    EditText areaTextView = this._header.FindViewById<EditText>(Resource.Id.areaTextView);
                    areaTextView.SetBackgroundColor(Android.Graphics.Color.White);
                    areaTextView.Text = asset.Area;

                    Asset assetGet = AssetsData.GetAssetByID(this._assetId);
                    Button buttonConfirm = this._header.FindViewById<Button>(Resource.Id.confirmButton);
                    ImageButton btnAddBarcode = this._header.FindViewById<ImageButton>(Resource.Id.btnNewBarcode);
                    // With no barcode, meaning null, empty or the no-barcode constant, only the
                    // add button is visible; otherwise only the confirm button is.
                    if (string.IsNullOrEmpty(assetGet.Barcode) || assetGet.Barcode == null || assetGet.Barcode.StringEquals(Constants.NOBARCODE))
                    {
                        btnAddBarcode.Visibility = ViewStates.Visible;
                        buttonConfirm.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        buttonConfirm.Visibility = ViewStates.Visible;
                        btnAddBarcode.Visibility = ViewStates.Gone;
                    }
                    // A null flag leaves the confirm button as it already is.
                    if (asset != null && assetGet.Flag != null)
                        this.ChangeButtonStatus(assetGet.Flag.Value);

                    // NOACCESS and COMPLETEAUDIT each set their own message, and any other status
                    // clears it so clicks go through.
                    this._assetStatus = assetGet.AssetStatusID.GetValueOrDefault();
                    if (this._assetStatus == Constants.NOACCESS)
                        _onClickErrorMsg = "Asset marked as NoAccess";
                    else if (this._assetStatus == Constants.COMPLETEAUDIT)
                        this._onClickErrorMsg = "All tasks are completed for this asset";
                    else
                        this._onClickErrorMsg = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "LoadControls", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// The footer is blocked with the stored message for both a no-access and a completed-audit
        /// asset; otherwise it opens the no-access screen for this asset, whose result returns to
        /// OnActivityResult and reloads the controls.
        /// </summary>
        private void NoAccess_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_onClickErrorMsg))
                {
                    Shared.Droid.Util.MessageBox(this, this._onClickErrorMsg, ToastLength.Short);
                    return;
                }
                Intent noAccessIntent = new Intent(this, typeof(NoAccessAssetActivity));
                noAccessIntent.PutExtra("assetid", this._assetId);
                StartActivityForResult(noAccessIntent, Constants.ACT_LVMNOACCESSASSETACTIVITY);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "NoAccess_Click", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Started without a request code, so returning from the samples screen triggers no reload.
        /// </summary>
        private void BtnSample_Click(object sender, EventArgs e)
        {
            Intent sampleTakenIntent = new Intent(this, typeof(Shared.Droid.SharedLmvTM.SamplesTakenActivity));
            sampleTakenIntent.PutExtra("assetid", this._assetId);
            this.StartActivity(sampleTakenIntent);
        }

        #endregion UI EVENTS

        /// <summary>
        /// Only flag 1 changes the button. Other values leave it untouched, so it is not reset from
        /// a previous state.
        /// </summary>
        void ChangeButtonStatus(int flag)
        {
            try
            {
                if (flag == 1)
                {
                    Button buttonConfirm = this._header.FindViewById<Button>(Resource.Id.confirmButton);
                    buttonConfirm.Background = GetDrawable(Resource.Drawable.buttonBackgroundConfirmation);
                    buttonConfirm.Text = "Confirmed";
                    buttonConfirm.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "ChangeButtonStatus", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs with the answer to the change prompt. A scanned code already used in the asset's
        /// building shows the exists message. Otherwise, when the asset has no pending request
        /// (null), the old code is kept in OldBarcode, the new code is stored with Flag 1, a
        /// request stamped with local time is inserted and the screen reloads. A pending request
        /// leads instead to a second prompt handled by OverrideAssetRequest.
        /// </summary>
        void ChangeBarcode(bool result)
        {
            try
            {
                if (!result) return;
                Asset asset = AssetsData.GetAssetByID(this._assetId);
                bool exists = AssetsData.CheckAssetBarcodeExist(this._scannedBarcode, asset.BuildingID);
                if (!exists)
                {
                    if (AssetsData.AssetRequestList(this._assetId) == null)
                    {
                        asset.OldBarcode = asset.Barcode;
                        asset.Barcode = this._scannedBarcode;
                        asset.Flag = 1;
                        AssetsData.UpdateAsset(asset);

                        DataService.ExecuteInsert(new AssetRequest()
                        {
                            AssetID = this._assetId,
                            Barcode = this._scannedBarcode,
                            RequestedDatetime = DateTime.Now
                        });
                        LoadControls();
                    }
                    else
                    {
                        Shared.Droid.Util.MessageBox(this, Constants.ALERT_ASSETREQUEST, new Shared.Droid.Util.ConformDailogDelegate(OverrideAssetRequest));
                    }
                }
                else
                {
                    Shared.Droid.Util.MessageBox(this, Constants.VALIDATION_BARCODEEXISTS, false);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("AssetDetailsActivity", "ChangeBarcode", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs with the answer to the pending-request prompt; on acceptance it stores the scanned
        /// code with Flag 1 and swaps the asset's request for a new one.
        /// </summary>
        void OverrideAssetRequest(bool result)
        {
            try
            {
                if (!result) return;
                Asset asset = AssetsData.GetAssetByID(this._assetId);
                asset.Barcode = this._scannedBarcode;
                asset.Flag = 1;
                AssetsData.UpdateAsset(asset);

                // The earlier request is deleted before the insert, so the new request takes its
                // place for this asset.
                DataService.ExecuteDelete(AssetsData.AssetRequestByAssetId(this._assetId));

                DataService.ExecuteInsert(new AssetRequest()
                {
                    AssetID = this._assetId,
                    Barcode = this._scannedBarcode,
                    RequestedDatetime = DateTime.Now
                });
                LoadControls();
            }
            catch (Exception ex)
            {
                Logger.LogException("AssetDetailsActivity", "OverrideAssetRequest", ex.Message, ex, ex.StackTrace);
            }
        }

        #region ASSETS LIST VIEW

        #region ON ITEM CLICK

        /// <summary>
        /// Called by TaskListAdapter for a task row. Only the no-access status blocks here, so
        /// tasks of a fully audited asset still open. position is the task id checked by
        /// CheckTaskAvailability and passed as "taskid"; the heading joins the row's two code
        /// texts, so "L12" and "Boiler" give "L12 (Boiler)". The result returns to
        /// OnActivityResult, which reloads the list.
        /// </summary>
        public void OnClickListner(int position, View view, string value = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(this._onClickErrorMsg) && this._assetStatus == Constants.NOACCESS)
                {
                    Shared.Droid.Util.MessageBox(this, this._onClickErrorMsg, ToastLength.Short);
                    return;
                }
                if (!AssetTask.CheckTaskAvailability(position))
                {
                    Shared.Droid.Util.MessageBox(this, "Synchronisation already completed for this task", ToastLength.Short);
                    return;
                }
                Intent intent = new Intent(this, typeof(AssetCompletion));
                intent.PutExtra("taskid", position);
                intent.PutExtra("assetid", this._assetId);
                intent.PutExtra("subheading", string.Empty);
                string textViewLocation = view.FindViewById<TextView>(Resource.Id.textViewLocCode).Text;
                string tasktype = view.FindViewById<TextView>(Resource.Id.textViewLocAreaCode).Text;
                string taskHeading = textViewLocation + " (" + tasktype + ")";
                intent.PutExtra("heading", taskHeading);
                StartActivityForResult(intent, Constants.ACT_LVMASSETCOMPLETIONACTIVITY);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "onClickListner", ex.Message, ex, ex.StackTrace);
            }
        }

        #endregion ON ITEM CLICK

        #endregion ASSETS LIST VIEW
    }
}
