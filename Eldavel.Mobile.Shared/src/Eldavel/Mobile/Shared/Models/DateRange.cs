using System;

namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// The first and last day of a date range counted back from today. Last7 and Last30 end today;
    /// ThisMonth runs from the first of the month to today, LastMonth covers the whole previous month.
    /// Other (a custom range, picked on the calendars) gives today.
    /// </summary>
    public class DateRange
    {
        public DateRange(Range range)
        {
            var today = DateTime.Today;
            DateFrom = DateTo = today;
            switch (range)
            {
                case Range.Yesterday:
                    DateFrom = DateTo = today.AddDays(-1);
                    break;
                case Range.Last7:
                    DateFrom = today.AddDays(-6);
                    break;
                case Range.Last30:
                    DateFrom = today.AddDays(-29);
                    break;
                case Range.ThisMonth:
                    DateFrom = new DateTime(today.Year, today.Month, 1);
                    break;
                case Range.LastMonth:
                    DateTo = new DateTime(today.Year, today.Month, 1).AddDays(-1);
                    DateFrom = new DateTime(DateTo.Year, DateTo.Month, 1);
                    break;
            }
        }

        public DateTime DateFrom { get; }
        public DateTime DateTo { get; }
    }
}
