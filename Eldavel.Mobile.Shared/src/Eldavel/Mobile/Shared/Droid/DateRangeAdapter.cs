/*
 * Supplies the rows of the date-range list from a fixed label array and tracks two indexes. One is
 * the row picked now, drawn with Highlight. The other is the range used before, shown with the
 * right arrow. SetSelectedItem updates both and redraws the rows.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// The rows of the date-range list, one per Range value. The previous range carries the arrow
    /// mark and the row just picked is highlighted.
    /// </summary>
    public class DateRangeAdapter : BaseAdapter
    {
        /// <summary>
        /// Positions index this array and also serve as item ids, so reordering changes which index
        /// means which range.
        /// </summary>
        static readonly string[] Labels = { "Today", "Yesterday", "Last 7 Days", "Last 30 Days", "This Month", "Last Month", "Custom Range" };
        static readonly Color Highlight = Color.Rgb(0xCF, 0xD8, 0xDC);
        readonly Activity _activity;
        int _selectedIndex;
        int _lastRangeIndex;

        public DateRangeAdapter(Activity activity, int lastRangeIndex)
        {
            _activity = activity;
            // Until SetSelectedItem runs, one row carries both marks; for example, lastRangeIndex
            // 2 highlights "Last 7 Days" and shows its arrow.
            _selectedIndex = _lastRangeIndex = lastRangeIndex;
        }

        public override int Count => Labels.Length;

        public override Java.Lang.Object GetItem(int position) => Labels[position];

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.DateRangeRow, parent, false);
            view.FindViewById<TextView>(Resource.Id.txtRangeItem).Text = Labels[position];
            // A recycled convertView keeps its old arrow and background, so both are set on every
            // call.
            view.FindViewById<ImageView>(Resource.Id.imgRightArrow).Visibility = position == _lastRangeIndex ? ViewStates.Visible : ViewStates.Gone;
            view.SetBackgroundColor(position == _selectedIndex ? Highlight : Color.White);
            return view;
        }

        public void SetSelectedItem(int selectedIndex, int lastRangeIndex)
        {
            _selectedIndex = selectedIndex;
            _lastRangeIndex = lastRangeIndex;
            // Makes the visible rows call GetView again and show the new marks.
            NotifyDataSetChanged();
        }
    }
}
