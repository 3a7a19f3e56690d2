using System;
using Android.App;
using Android.OS;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// A time picker dialog that starts on the current time and hands today at the chosen time to a callback.
    /// </summary>
    public class TimePickerFragment : DialogFragment
    {
        public const string TAG = "TimePickerFragment";
        Action<DateTime> _onSelected;

        public static TimePickerFragment NewInstance(Action<DateTime> onSelected)
        {
            return new TimePickerFragment { _onSelected = onSelected };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var now = DateTime.Now;
            return new TimePickerDialog(Activity, (sender, e) => _onSelected(DateTime.Today.AddHours(e.HourOfDay).AddMinutes(e.Minute)), now.Hour, now.Minute, true);
        }
    }
}
