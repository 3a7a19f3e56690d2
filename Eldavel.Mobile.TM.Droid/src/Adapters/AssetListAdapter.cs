using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Android.Widget
{
    using Resource = Eldavel.Mobile.TM.Droid.Resource;

    /// <summary>
    /// Rows of assets, narrowed by a search text and sorted by name or location code. A row tap
    /// hands the asset id to the click listener.
    /// </summary>
    public class AssetListAdapter : BaseAdapter<AssetRecord>, View.IOnClickListener
    {
        private readonly Activity _activity;
        private readonly List<AssetRecord> _assets;
        private List<AssetRecord> _shown;
        private string _filterText = string.Empty;
        private OrderByAssetTypes _order = OrderByAssetTypes.ByName;
        private ICustomClickEventListener _eventListener;

        public DisplayAssetList Display { get; set; }

        public ICustomClickEventListener ClickEventListener
        {
            set
            {
                _eventListener = value;
            }
        }

        public AssetListAdapter(Activity activity, List<AssetRecord> assets)
        {
            _activity = activity;
            _assets = assets ?? new List<AssetRecord>();
            _shown = _assets.ToList();
        }

        public override AssetRecord this[int position] => _shown[position];

        public override int Count => _shown.Count;

        public override long GetItemId(int position)
        {
            return _shown[position].AssetID;
        }

        /// <summary>
        /// Keeps the assets whose name, barcode, type or location contains the text (any case).
        /// </summary>
        public void ApplyFilter(string text)
        {
            _filterText = text?.Trim() ?? string.Empty;
            Refresh();
        }

        public void OrderByAssets(OrderByAssetTypes order)
        {
            _order = order;
            Refresh();
        }

        private void Refresh()
        {
            var shown = _assets.Where(x => _filterText.Length == 0 || new[] { x.AssetName, x.Barcode, x.AssetType, x.Space }.Any(v => v != null && v.IndexOf(_filterText, System.StringComparison.OrdinalIgnoreCase) >= 0));
            _shown = (_order == OrderByAssetTypes.ByName ? shown.OrderBy(x => x.AssetName).ThenBy(x => x.Space) : shown.OrderBy(x => x.Space).ThenBy(x => x.AssetName)).ToList();
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.AssetListRow, parent, false);
            var item = this[position];

            view.FindViewById<TextView>(Resource.Id.txtAsset).Text = item.AssetName;
            view.FindViewById<TextView>(Resource.Id.txtView_Space).Text = "Location: " + item.Space;
            view.FindViewById<TextView>(Resource.Id.txtView_AssetType).Text = "Type: " + item.AssetType;
            view.FindViewById<TextView>(Resource.Id.txtView_Barcode).Text = "Barcode: " + item.Barcode;
            // The half display shows only the name and the location.
            view.FindViewById<TextView>(Resource.Id.txtView_AssetType).Visibility = Display == DisplayAssetList.Half ? ViewStates.Gone : ViewStates.Visible;
            view.FindViewById<TextView>(Resource.Id.txtView_Barcode).Visibility = Display == DisplayAssetList.Half ? ViewStates.Gone : ViewStates.Visible;

            // The row and each of its texts carry the asset id, so a tap anywhere on the row opens it.
            foreach (View clickable in new[] { view, view.FindViewById(Resource.Id.txtAsset), view.FindViewById(Resource.Id.txtView_Space), view.FindViewById(Resource.Id.txtView_AssetType), view.FindViewById(Resource.Id.txtView_Barcode) })
            {
                clickable.Tag = item.AssetID;
                clickable.SetOnClickListener(this);
            }
            return view;
        }

        public void OnClick(View v)
        {
            _eventListener?.OnClickListner((int)v.Tag, v);
        }
    }
}
