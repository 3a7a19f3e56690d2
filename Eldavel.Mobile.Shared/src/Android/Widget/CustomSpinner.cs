/*
 * A drop-down question whose options are parsed from a JSON response, with a placeholder entry
 * inserted at position 0. Selections go through Cus_ItemSelected, which skips the first
 * placeholder selection, raises OptionEvent, then raises RecommendationsEvent. SetSelectedItem
 * takes positions that exclude the placeholder. It records the restored item and recommendation so
 * the handler can tell a restored selection from a new one.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Eldavel.Mobile;
using Eldavel.Mobile.Shared.Models;
using Object = Java.Lang.Object;

namespace Android.Widget
{
    public sealed class CustomSpinner : LinearLayout, ICustomControl
    {
        #region Variables

        private string _selectedItem;
        private string _recommendation;
        /// <summary>
        /// The first selection event at position 0 is ignored; any later one, including picking the
        /// placeholder again, is reported.
        /// </summary>
        private bool _firstSelectionSeen;
        private readonly Spinner _spinner;
        private readonly List<Option> _data;
        private readonly ResponseItem _response;
        private bool _readyOnly;

        #endregion

        /// <summary>
        /// Position 0 is the placeholder, so a mandatory question needs a real option selected.
        /// </summary>
        public bool IsValidate => !_response.Validation.Mandatory || _spinner.SelectedItemPosition > 0;

        public bool ReadOnly
        {
            get => _readyOnly;
            set
            {
                _readyOnly = value;
                try
                {
                    if (_spinner != null)
                        _spinner.Enabled = !_readyOnly;
                }
                catch (Exception)
                {
                }
            }
        }

        public event getOption OptionEvent;
        public event getRecommendations RecommendationsEvent;

        /// <summary>
        /// Create a new custom Spinner
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="json">Content of your spinner in JSON format</param>
        /// <param name="question">Referenced for the custom control</param>
        public CustomSpinner(Activity activity, string json, string question) : base(activity)
        {
            _response = json.ConvertJsonToObject<ResponseItem>();
            _data = _response.Options;
            // The insert shifts every option by one, so spinner positions equal _data indexes,
            // while SetSelectedItem callers pass positions without the placeholder.
            _data.Insert(0, new Option { Text = Constants.MSG_SELECTANYOPTION, Value = null, RAGResult = null, Recommendation = null });
            var view = activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomSpinner, null);
            _spinner = view.FindViewById<Spinner>(Eldavel.Mobile.Shared.Droid.Resource.Id.spinner);
            view.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtQuestion).Text = question?.Trim();
            _spinner.Adapter = new ArrayAdapter(activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, _data);
            _spinner.ItemSelected += Cus_ItemSelected;
            AddView(view);
        }

        /// <summary>
        /// To set the selected item
        /// </summary>
        /// <param name="position">Position of item</param>
        public void SetSelectedItem(int position, string recommendation)
        {
            // Caller position 0 becomes spinner position 1, because the placeholder holds 0.
            _selectedItem = _data[position + 1].Text;
            _recommendation = recommendation;
            _spinner.SetSelection(position + 1);
        }

        private void Cus_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var selectedItem = _data[e.Position];
            if (!_firstSelectionSeen && e.Position == 0)
            {
                _firstSelectionSeen = true;
                return;
            }

            _firstSelectionSeen = true;

            OptionEvent?.Invoke(Tag.ToString(), selectedItem);

            // When the selection is the item SetSelectedItem restored and no recommendation came
            // with it, an empty RecommendationsEvent is sent once. _recommendation then becomes
            // "Ignore", so a later reselection of that item falls through to the option's own
            // recommendation.
            if (!string.IsNullOrWhiteSpace(_selectedItem) && _selectedItem == selectedItem.Text)
            {
                if (string.IsNullOrEmpty(_recommendation))
                {
                    RecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString() });
                    _recommendation = "Ignore";
                    return;
                }
            }
            else
            {
                // Any other selection drops the restored item, so the special case lasts only
                // until the user picks something different.
                _selectedItem = string.Empty;
            }

            if (selectedItem.Recommendation != null)
            {
                RecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString(), Recommendation = selectedItem.Recommendation });
                return;
            }

            RecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString() });
        }
    }
}
