// Stand-in for the Xamarin library com.refractored.fab (FloatingActionButton).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace com.refractored.fab
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// On a phone this only hides the button while the list scrolls; the stand-in has no scrolling.
        /// </summary>
        public void AttachToListView(AbsListView listView)
        {
        }
    }
}
