using System;
using Android.App;
using Android.OS;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// A date picker dialog that starts on today and hands the chosen date to a callback.
    /// </summary>
    public class DatePickerFragment : DialogFragment
    {
        public const string TAG = "DatePickerFragment";
        Action<DateTime> _onSelected;

        public static DatePickerFragment NewInstance(Action<DateTime> onSelected)
        {
            return new DatePickerFragment { _onSelected = onSelected };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var today = DateTime.Today;
            return new DatePickerDialog(Activity, (sender, e) => _onSelected(e.Date), today.Year, today.Month - 1, today.Day);
        }
    }
}
