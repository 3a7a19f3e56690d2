/*
 * Android Activity helpers for converting a pixel value by screen density, setting a TextView
 * background from a color resource, getting an activity's short class name and building a spinner
 * adapter over a list. The color helpers catch any exception and pass it to Logger.LogException
 * instead of throwing.
 */
#region Using

using Eldavel.Mobile;
using Eldavel.Mobile.Shared.Logging;
using System;
using System.Collections.Generic;

#endregion Using

namespace Android.App
{

    public static class ActivityExtensions
    {
        /// <summary>
        /// convert pixel into dp
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        public static int ConvertPixelIntoDp(this Activity activity, int pixel)
        {
            // Zero returns 0 straight away, without reading the activity's display metrics.
            if (pixel != 0)
            {
                // Density is a float, so the division is fractional and the int cast truncates it
                // before the multiplication; pixel 301 at density 2.0 gives 150.5, cast to 150,
                // then multiplied by the constant.
                var dp = pixel / activity?.Resources.DisplayMetrics.Density;
                return (int)dp.Value * Constants.MAGICNUMBER_TWO;
            }
            return 0;
        }

        /// <summary>
        /// Change TextView Color
        /// </summary>
        /// <param name="controlResourceID">TextView Resource ID</param>
        /// <param name="colorResourceID">Color Resource Id</param>
        public static void ChangeTextViewColor(this Activity activity, int controlResourceID, int colorResourceID)
        {
            try
            {
                // The view lookup and the color lookup both run inside the try, so a missing view
                // or color is logged, not thrown.
                activity?.FindViewById<Widget.TextView>(controlResourceID).SetBackgroundColor(new Graphics.Color(Support.V4.Content.ContextCompat.GetColor(activity, colorResourceID)));
            }
            catch (Exception exception)
            {
                Logger.LogException(nameof(ActivityExtensions), nameof(ChangeTextViewColor), string.Empty, exception, exception.StackTrace, false, true);
            }
        }

        /// <summary>
        /// Change TextView Color
        /// </summary>
        /// <param name="textview">TextView</param>
        /// <param name="colorResourceID">Color Resource Id</param>
        public static void ChangeTextViewColor(this Activity activity, Widget.TextView textview, int colorResourceID)
        {
            try
            {
                // A null TextView is skipped without any log entry.
                if (textview != null)
                    textview.SetBackgroundColor(new Graphics.Color(Support.V4.Content.ContextCompat.GetColor(activity, colorResourceID)));
            }
            catch (Exception exception)
            {
                Logger.LogException(nameof(ActivityExtensions), nameof(ChangeTextViewColor), string.Empty, exception, exception.StackTrace, false, true);
            }
        }

        /// <summary>
        /// ActivityName
        /// </summary>
        /// <returns></returns>
        public static String ActivityName(this Activity activity)
        {
            // LastIndexOf gives -1 when there is no dot, so index + 1 is 0 and the whole
            // LocalClassName is returned; "ui.MainActivity" gives "MainActivity".
            var index = activity.LocalClassName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
            return activity.LocalClassName.Substring(index + 1);
        }

        public static Widget.ArrayAdapter<T> LoadArrayAdapter<T>(this Activity activity, List<T> data)
        {
            // A null list is replaced by an empty one, so the adapter always has a backing list.
            return new Widget.ArrayAdapter<T>(activity, Resource.Layout.SimpleSpinnerDropDownItem, Resource.Id.Text1, data ?? new List<T>());
        }
    }
}
