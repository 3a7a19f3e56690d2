/*
 * Lets the user pick a date range and shows the result as text in _txtDateRange, which starts out
 * showing today's date. Tapping the arrow, the calendar icon or the text opens a popup list backed
 * by DateRangeAdapter. Choosing a preset and pressing Apply formats that range through GetRange.
 * Choosing the custom entry opens a calendar dialog twice, first for the From date and then for
 * the To date, and writes the combined range once both are valid. The handlers share state: the
 * tapped index, the last applied index used for highlighting, and flags that record whether the
 * user tapped the list and whether any tap has happened yet.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Droid {
	/// <summary>
	/// Orientation changes are handled in place and the screen is locked to portrait, so open
	/// dialogs and the fields below are not lost by the activity being recreated on rotation.
	/// </summary>
	[Activity(MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class DateRangeListActivity : Activity {
		/// <summary>
		/// The range list popup; a new instance is built each time the popup is opened.
		/// </summary>
		Dialog _customDialog;
		/// <summary>
		/// The current calendar dialog; it is replaced by a new one when moving from the From step
		/// to the To step.
		/// </summary>
		Dialog _calendarDialog;
		TextView _txtDateRange;
		DateRangeAdapter _dtRangeAdapter;
		string _dateTo;
		string _dateFrom;
		/// <summary>
		/// List position of the last tapped item; it defaults to 0, so Apply without any tap takes
		/// the first preset.
		/// </summary>
		int _selectedRange;
		/// <summary>
		/// Last applied range index, given to the adapter when the popup opens so that entry can be
		/// highlighted.
		/// </summary>
		int _lastRangeIndex = 0;
		/// <summary>
		/// Set by a list tap and cleared by Apply or by a completed custom range; Apply uses it to
		/// tell whether a custom range was started but never finished.
		/// </summary>
		bool _selectionFromUser = false;
		/// <summary>
		/// Stays true until the first list tap or the first Apply of the custom entry; while true,
		/// a tap resets the remembered index to 0.
		/// </summary>
		bool _isFirstSelection = true;

		protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.DateRange);

			var imgDownArrow = FindViewById<ImageView>(Resource.Id.imgDownArrow);
			var imgCalendar = FindViewById<ImageView>(Resource.Id.imgCalendar);
			var btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
			_txtDateRange = FindViewById<TextView>(Resource.Id.txtDateRange);

			// Display Today's Date
			_txtDateRange.Text = $"{DateTime.Now:MMMM} {DateTime.Now.Day}, {DateTime.Now:yyyy}";

			imgDownArrow.Click += ImgDownArrow_Click;
			// All three views open the same popup.
			imgCalendar.Click += ImgDownArrow_Click;
			_txtDateRange.Click += ImgDownArrow_Click;
			btnBack.Click += BtnBack_Click;
		}

		public override void OnBackPressed() {
			_lastRangeIndex = 0;
			this.Finish();
		}

		private void BtnBack_Click(object sender, EventArgs e) {
			this.OnBackPressed();
		}

		private void ImgDownArrow_Click(object sender, EventArgs e) {
			_customDialog = Util.DialogBox(this, Resource.Layout.DtRangePopup);

			var lv = (ListView)_customDialog.FindViewById(Resource.Id.lstDateRange);

			var btnApply = _customDialog.FindViewById<Button>(Resource.Id.btnApply);
			var btnCancel = _customDialog.FindViewById<Button>(Resource.Id.btnCancel);

			btnApply.Click += BtnApply_Click;
			btnCancel.Click += BtnCancel_Click;
			lv.ItemClick += Lv_ItemClick;

			// The adapter receives the last applied index so the previous choice appears selected.
			_dtRangeAdapter = new DateRangeAdapter(this, _lastRangeIndex);
			lv.Adapter = _dtRangeAdapter;
			_dtRangeAdapter.NotifyDataSetChanged();

			_customDialog.SetCancelable(true);
			_customDialog.Show();
		}

		private void BtnCancel_Click(object sender, EventArgs e) {
			_customDialog.Dismiss();
		}

		private void BtnApply_Click(object sender, EventArgs e) {
			string dateRange = string.Empty;

			if (_selectedRange >= 0 && _selectedRange <= Constants.MAGICNUMBER_FIVE) {
				// Today, Yesterday, Last 7 Days, Last 30 Days, This Month and Last Month
				dateRange = GetRange(_selectedRange);
			} else if (_selectedRange == Constants.MAGICNUMBER_SIX) {
				//Select Custom Range
				_isFirstSelection = false;
				// For the custom entry, Apply keeps the text already shown. If the calendar flow
				// was left unfinished, the flag is still set and the user is told the custom range
				// was cancelled.
				dateRange = _txtDateRange.Text;
				if (_selectionFromUser)
					Util.MessageBox(this, Constants.MSG_DATERANGECANCELLED, ToastLength.Long);
			} else {
				// Any position outside the known entries shows a prompt string instead of a range.
				dateRange = Constants.MSG_SELECTDATERANGE;
				Util.MessageBox(this, Constants.MSG_SELECTANYONEDATERANGE, ToastLength.Long);
			}

			// Cleared here so a later Apply does not repeat the cancelled message.
			_selectionFromUser = false;
			_txtDateRange.Text = dateRange;

			//If Cancel is clicked in custom date range, select most recent selected date rangeIndex Most-Recent Selected Index
			if (_selectedRange != Constants.MAGICNUMBER_SIX)
				_lastRangeIndex = _selectedRange;

			_customDialog.Dismiss();
		}

		private void BtncsCancel_Click(object sender, EventArgs e) {
			// Cancel Calendar Selection
			_calendarDialog.Dismiss();
		}

		private void BtncsOk_Click(object sender, EventArgs e) {
			// The step is chosen by the dialog's title text. The From step stores the start date,
			// closes its dialog and opens a fresh one titled "To Date" that reuses this same
			// handler.
			if (_calendarDialog.FindViewById<TextView>(Resource.Id.txtTitle).Text == "From Date") {
				// The date is stored as a short-date string ("d") and parsed back with
				// ParseDateTime when compared and formatted.
				_dateFrom = _calendarDialog.FindViewById<DatePicker>(Resource.Id.datepicker).DateTime.ToDateTimeString("d");
				_calendarDialog.Dismiss();

				_calendarDialog = Util.DialogBox(this, Resource.Layout.CalendarSelection);

				// Declare
				var title = _calendarDialog.FindViewById<TextView>(Resource.Id.txtTitle);
				var calOk = _calendarDialog.FindViewById<Button>(Resource.Id.btncsOk);
				var calCancel = _calendarDialog.FindViewById<Button>(Resource.Id.btncsCancel);

				title.Text = "To Date";
				calOk.Click += BtncsOk_Click;
				calCancel.Click += BtncsCancel_Click;
				_calendarDialog.Show();
			} else {
				_dateTo = _calendarDialog.FindViewById<DatePicker>(Resource.Id.datepicker).DateTime.ToDateTimeString("d");

				// If From is later than To, the message appears and the To dialog stays open so
				// another date can be picked.
				if (_dateFrom.ParseDateTime() > _dateTo.ParseDateTime()) {
					Util.MessageBox(this, Constants.VALIDATION_TODATEGTFROMDATE, false);
				} else {
					_lastRangeIndex = _selectedRange; //Most-recent Selected Date RangeIndex
					_selectionFromUser = false;
					// Same text pattern as elsewhere in this class: full month name, day without a
					// leading zero, then the four-digit year.
					var dateFrom = $"{_dateFrom.ParseDateTime():MMMM} {_dateFrom.ParseDateTime().Day}, {_dateFrom.ParseDateTime():yyyy}";
					var dateTo = $"{_dateTo.ParseDateTime():MMMM} {_dateTo.ParseDateTime().Day}, {_dateTo.ParseDateTime():yyyy}";
					_txtDateRange.Text = dateFrom + " - " + dateTo;
					_calendarDialog.Dismiss();
					// A finished custom range closes both the calendar and the list popup, so
					// Apply is not needed.
					_customDialog.Dismiss();
				}
			}
		}

		private void Lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e) {
			_selectionFromUser = true;
			_selectedRange = e.Position;
			// On the very first tap the remembered index becomes 0; after that it keeps the last
			// applied value.
			_lastRangeIndex = _isFirstSelection ? 0 : _lastRangeIndex;
			// The adapter gets both the new and the previous index so it can update its
			// highlighting.
			_dtRangeAdapter.SetSelectedItem(_selectedRange, _lastRangeIndex);

			//For custom date range calender selection, call calendar layout
			if (_selectedRange == Constants.MAGICNUMBER_SIX) {
				//Inflate Calendar Layout
				_calendarDialog = Util.DialogBox(this, Resource.Layout.CalendarSelection);

				// Declare
				var title = _calendarDialog.FindViewById<TextView>(Resource.Id.txtTitle);
				var calOk = _calendarDialog.FindViewById<Button>(Resource.Id.btncsOk);
				var calCancel = _calendarDialog.FindViewById<Button>(Resource.Id.btncsCancel);

				title.Text = "From Date";
				calOk.Click += BtncsOk_Click;
				calCancel.Click += BtncsCancel_Click;
				_calendarDialog.Show();
			}
			_isFirstSelection = false;
		}

		/// <summary>
		/// Casts the list index to Range, so the list order must match that enum; DateRange
		/// supplies the bounds.
		/// </summary>
		static string GetRange(int selected) {
			var dr = new Eldavel.Mobile.Shared.Models.DateRange((Eldavel.Mobile.Shared.Models.Range)selected);

			var dateFrom = $"{dr.DateFrom:MMMM} {dr.DateFrom.Day}, {dr.DateFrom:yyyy}";
			var dateTo = $"{dr.DateTo:MMMM} {dr.DateTo.Day}, {dr.DateTo:yyyy}";

			// Indexes 0 and 1 cover a single day and show only the start date; every other index
			// shows "start - end".
			return (selected == 0 || selected == 1) ? dateFrom : dateFrom + " - " + dateTo;
		}
	}
}
