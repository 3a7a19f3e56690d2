using Android.App;
using Android.Views;
using Android.Widget;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// Puts a title and subtitle bar on an activity's action bar, with the home arrow for back and a
    /// menu button. The menu (MenuResourceId) pops up from the button, and the chosen item goes to the
    /// activity's OnMenuItemSelected(item id, item).
    /// </summary>
    public class ActionBarActivity
    {
        readonly Activity _activity;
        readonly View _menuButton;
        bool _menuVisibility = true;
        int _menuResourceId = -1;

        /// <param name="layoutResId">The bar's layout; -1 for the standard one.</param>
        public ActionBarActivity(Activity activity, string title, string subTitle = "", int layoutResId = -1)
            : this(activity, title, subTitle, layoutResId, true)
        {
        }

        protected ActionBarActivity(Activity activity, string title, string subTitle, int layoutResId, bool homeAsUp)
        {
            _activity = activity;
            var bar = activity.LayoutInflater.Inflate(layoutResId == -1 ? Resource.Layout.ActionBar : layoutResId, null);
            TitleTextView = bar.FindViewById<TextView>(Resource.Id.TitleText);
            TitleTextView.Text = title;
            var subTitleTextView = bar.FindViewById<TextView>(Resource.Id.SubTitleText);
            subTitleTextView.Text = subTitle;
            subTitleTextView.Visibility = string.IsNullOrEmpty(subTitle) ? ViewStates.Gone : ViewStates.Visible;
            _menuButton = bar.FindViewById(Resource.Id.btnMenu);
            _menuButton.Click += (sender, e) => ShowMenu();
            ShowMenuButton();

            activity.Title = title;
            activity.ActionBar.DisplayOptions = ActionBarDisplayOptions.ShowCustom | (homeAsUp ? ActionBarDisplayOptions.HomeAsUp : 0);
            activity.ActionBar.SetCustomView(bar);
        }

        public TextView TitleTextView { get; }

        public bool MenuVisibility
        {
            set
            {
                _menuVisibility = value;
                ShowMenuButton();
            }
        }

        public int MenuResourceId
        {
            set
            {
                _menuResourceId = value;
                ShowMenuButton();
            }
        }

        /// <summary>
        /// Called with the popped-up menu before it shows.
        /// </summary>
        protected virtual void PrepareMenu(IMenu menu)
        {
        }

        /// <summary>
        /// Called with the chosen item before the activity gets it.
        /// </summary>
        protected virtual void ItemChosen(IMenuItem item)
        {
        }

        void ShowMenuButton()
        {
            _menuButton.Visibility = _menuVisibility && _menuResourceId != -1 ? ViewStates.Visible : ViewStates.Gone;
        }

        void ShowMenu()
        {
            var popup = new PopupMenu(_activity, _menuButton);
            popup.Inflate(_menuResourceId);
            PrepareMenu(popup.Menu);
            popup.MenuItemClick += (sender, e) =>
            {
                ItemChosen(e.Item);
                _activity.OnMenuItemSelected(e.Item.ItemId, e.Item);
            };
            popup.Show();
        }
    }
}
