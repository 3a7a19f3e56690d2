/*
 * Lists the assets of the current organisation with a search box, a barcode scan search and a sort
 * order kept in application settings. LoadAssetList builds a new AssetListAdapter each time, from
 * either all asset records of the organisation or a given list, and applies the saved order;
 * ApplyFilter and ErrorMsgVisibility then switch between the list and a no-result row. A scan that
 * matches assets marks each one confirmed, shows only those matches and opens the details screen
 * for the first one. Any other return from a started activity reloads the full list and reapplies
 * the search text, and tapping a row opens AssetDetailsActivity for that asset id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Shared.Android;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Sync;
using Java.IO;
using Eldavel.Mobile.Shared.Data.SharedLmvTM;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Droid.SharedLmvTM;
using Eldavel.Mobile.Data.TM;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;
namespace Eldavel.Mobile.TM.Droid
{
    [Activity(Label = "AssetListActivity")]
    public class AssetListActivity : Activity, ICustomClickEventListener
    {
        /// <summary>
        /// Replaced on every LoadAssetList call and null before the first one, which
        /// Txt_TextChanged checks.
        /// </summary>
        private AssetListAdapter _assetListAdapter;
        /// <summary>
        /// Settings from TMUtil holding the current organisation and the saved sort menu id;
        /// OnMenuItemSelected writes changes back.
        /// </summary>
        private ApplicationSettings _helper;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AssetListLayout);
            try
            {
                TextView txt = FindViewById<TextView>(Resource.Id.editTextInput);
                FindViewById<TextView>(Resource.Id.textViewError).Text = Constants.ERR_EMPTYTEXT;
                txt.TextChanged += Txt_TextChanged;
                FindViewById<ImageButton>(Resource.Id.ScanBarcodeSearch).Click += Barcode_Click;
                FindViewById<ImageView>(Resource.Id.imgClearBarcodeSearch).Click += ClearSearchBox;

                this._helper = TMUtil.ApplicationSetting;

                // An organisation id that is null or 0 counts as none selected.
                if (this._helper.CurrentOrg == null || this._helper.CurrentOrg == 0)
                {
                    Shared.Droid.Util.MessageBox(this, Constants.ALERT_SELECTANYORGANIZATION);
                    Finish();
                }

                LoadAssetList();
                // The toolbar ticks the saved OrderBy item, with 0 (nothing saved) mapped to
                // Resource.Id.two.
                ActionToolBarActivity actionBar = new ActionToolBarActivity(this, "Asset Search", string.Empty, -1) { MenuTick = true, DefaultMenuTick = this._helper.OrderBy == 0 ? Resource.Id.two : this._helper.OrderBy, PopMenuMiniHeight = true };
                Intent.PutExtra("actionBarTitle", actionBar.Title);
                this._assetListAdapter.ApplyFilter(string.Empty);
                ErrorMsgVisibility(_assetListAdapter.Count);
                // Calling the handler directly applies and saves that same order at start; the
                // null item is not read by it.
                OnMenuItemSelected(this._helper.OrderBy == 0 ? Resource.Id.two : this._helper.OrderBy, null);
            }
            catch (Exception exception)
            {
                Logger.LogException(this.ActivityName(), "OnCreate", exception.Message, exception, exception.StackTrace);
            }
        }

        private void Barcode_Click(object sender, EventArgs e)
        {
            Intent barcodeIntent = new Intent(this, typeof(BarcodeActivity));
            StartActivityForResult(barcodeIntent, Constants.ACT_BARCODEACTIVITY);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == Constants.ACT_BARCODEACTIVITY && resultCode == Result.Ok)
                {
                    string scannedBarcode = data?.GetStringExtra("code");
                    // A null organisation is passed as 0.
                    var assets = AssetsData.GetAssetDetailByBarcode(scannedBarcode, this._helper.CurrentOrg ?? 0);
                    if (assets.Count != 0)
                    {
                        // Each matching asset gets Flag 1 and its tasks signed off, as confirming
                        // a barcode does on the details screen.
                        foreach (var asset in assets)
                        {
                            var assetData = AssetsData.GetAssetByID(asset.AssetID);
                            assetData.Flag = 1;
                            AssetsData.UpdateAsset(assetData);
                            AssetTask.UpdateTaskSignOff(asset.AssetID);
                        }
                        LoadAssetList(assets);
                        // Opens the details of the first match; the null view is not read by
                        // OnClickListner.
                        this.OnClickListner(assets.FirstOrDefault().AssetID, null);
                        return;
                    }
                    Shared.Droid.Util.MessageBox(this, Constants.MSG_ASSETBARCODEDOESNOTMATCH);
                }
                LoadAssetList();
                // The new list keeps the search that the box still holds.
                this._assetListAdapter.ApplyFilter(FindViewById<EditText>(Resource.Id.editTextInput).Text);
                ErrorMsgVisibility(_assetListAdapter.Count);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "OnActivityResult", ex.Message, ex, ex.StackTrace);
            }
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            try
            {
                // Resource.Id.two sorts by name and any other id by location code; the id is then
                // saved as OrderBy so LoadAssetList and later visits reuse it. Returning true
                // marks the event handled without the base call.
                this._assetListAdapter.OrderByAssets(featureId == Resource.Id.two ? OrderByAssetTypes.ByName : OrderByAssetTypes.ByLocationcode);
                this._helper.OrderBy = featureId;
                TMUtil.UpdateApplicationSettings(this._helper);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "OnMenuItemSelected", ex.Message, ex, ex.StackTrace);
            }
            return true;
        }

        public override void OnBackPressed()
        {
            this.Finish();
        }

        /// <summary>
        /// Only an EditText sender is filtered; any other sender is ignored.
        /// </summary>
        private void Txt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (this._assetListAdapter == null)
                    return;

                var editText = sender as EditText;

                if (editText == null)
                    return;

                this._assetListAdapter.ApplyFilter(editText.Text);
                ErrorMsgVisibility(_assetListAdapter.Count);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "Txt_TextChanged", ex.Message, ex, ex.StackTrace);
            }
        }

        /// <summary>
        /// Clear the search box and refresh the no-result message
        /// </summary>
        private void ClearSearchBox(object sender, EventArgs e)
        {
            try
            {
                // reset search text
                FindViewById<EditText>(Resource.Id.editTextInput).Text = string.Empty;
                // Setting the text raises TextChanged, which reapplies the empty filter, so the
                // count here reflects the reset list.
                ErrorMsgVisibility(_assetListAdapter.Count);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "ClearSearchBox", ex.Message, ex, ex.StackTrace);
            }
        }

        private void LoadAssetList(List<AssetRecord> assets = null)
        {
            try
            {
                ListView assetList = FindViewById<ListView>(Resource.Id.lvAssetList);

                // With no list given, all asset detail records are filtered to the current
                // organisation; a given list is used as it is.
                if (assets == null)
                {
                    assets = AssetsData.AssetDetailList;
                    assets = assets.Where(x => x.OrgID == this._helper.CurrentOrg).ToList();
                }
                this._assetListAdapter = new AssetListAdapter(this, assets)
                {
                    Display = DisplayAssetList.List,
                    ClickEventListener = this
                };

                assetList.Adapter = this._assetListAdapter;
                // OrderBy 0 sorts by location code here, so on a first start the list is sorted by
                // location code and then switched to name when OnCreate calls OnMenuItemSelected
                // with Resource.Id.two.
                this._assetListAdapter.OrderByAssets(this._helper.OrderBy == 0 ? OrderByAssetTypes.ByLocationcode : (this._helper.OrderBy == Resource.Id.two ? OrderByAssetTypes.ByName : OrderByAssetTypes.ByLocationcode));

                ErrorMsgVisibility(_assetListAdapter.Count);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "LoadAssetList", ex.Message, ex, ex.StackTrace);
            }
        }

        private void ErrorMsgVisibility(int count)
        {
            try
            {
                // A count above 0 shows the list and hides the no-result row; 0 does the reverse.
                if (count > 0)
                {
                    FindViewById<ListView>(Resource.Id.lvAssetList).Visibility = ViewStates.Visible;
                    FindViewById<LinearLayout>(Resource.Id.rowNoResult).Visibility = ViewStates.Gone;
                }
                else
                {
                    FindViewById<ListView>(Resource.Id.lvAssetList).Visibility = ViewStates.Gone;
                    FindViewById<LinearLayout>(Resource.Id.rowNoResult).Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "ErrorMsgVisibility", ex.Message, ex, ex.StackTrace);
            }
        }

        #region ON ITEM CLICK

        /// <summary>
        /// position here is an asset id; it is also stored as SyncService's current item id before
        /// the details screen opens.
        /// </summary>
        public void OnClickListner(int position, View view, string value = null)
        {
            try
            {
                Intent assetDetailsIntent = new Intent(this, typeof(AssetDetailsActivity));
                assetDetailsIntent.PutExtra("assetid", position);
                SyncService.Instance.CurrentItemId = position;
                StartActivityForResult(assetDetailsIntent, Constants.ACT_LVMASSETDETAILSACTIVITY);
            }
            catch (Exception ex)
            {
                Logger.LogException(this.ActivityName(), "onClickListner", ex.Message, ex, ex.StackTrace);
            }
        }

        #endregion ON ITEM CLICK
    }
}
