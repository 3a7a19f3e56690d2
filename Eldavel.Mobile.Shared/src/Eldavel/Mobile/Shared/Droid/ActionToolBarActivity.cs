using Android.App;
using Android.Views;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// The action bar of a top screen: no home arrow, and a sort menu whose current choice can be
    /// ticked (MenuTick), starting on DefaultMenuTick.
    /// </summary>
    public class ActionToolBarActivity : ActionBarActivity
    {
        int _tickedItemId;

        public ActionToolBarActivity(Activity activity, string title, string subTitle, int layoutResId)
            : base(activity, title, subTitle, layoutResId, false)
        {
            MenuResourceId = Resource.Menu.MenuList;
        }

        public bool MenuTick { get; set; }

        public int DefaultMenuTick
        {
            set { _tickedItemId = value; }
        }

        /// <summary>
        /// Asks for a short popup (a look only).
        /// </summary>
        public bool PopMenuMiniHeight { get; set; }

        public string Title => TitleTextView.Text;

        protected override void PrepareMenu(IMenu menu)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                var item = menu.GetItem(i);
                item.SetCheckable(MenuTick);
                item.SetChecked(MenuTick && item.ItemId == _tickedItemId);
            }
        }

        protected override void ItemChosen(IMenuItem item)
        {
            _tickedItemId = item.ItemId;
        }
    }
}
