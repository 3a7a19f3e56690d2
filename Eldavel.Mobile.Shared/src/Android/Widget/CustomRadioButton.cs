/*
 * A two-choice question shown as a negative and a positive radio button, labelled from the first
 * two entries of the response's Options. Each button's Tag holds its index into those options. A
 * newly checked button raises OptionEvent with that option, then RecommendationsEvent with the
 * option's recommendation, or none if it has none. SetSelectedItem and IsValidate look the same
 * two buttons up in the inflated layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Eldavel.Mobile.Shared.Models;

namespace Android.Widget
{
    public sealed class CustomRadioButton : LinearLayout, ICustomControl
    {
        #region Variables

        /// <summary>
        /// The response's options; entries 0 and 1 must exist, because AddChild reads both.
        /// </summary>
        private readonly List<Option> _data;
        private readonly Activity _activity;
        private readonly ResponseItem _response;

        private LinearLayout _layout;
        private bool _readyOnly;

        #endregion

        /// <summary>
        /// Validation is read without a null check; an optional question passes without looking at
        /// the buttons.
        /// </summary>
        public bool IsValidate => !_response.Validation.Mandatory || IsChecked();

        public bool ReadOnly
        {
            get => _readyOnly;
            set
            {
                _readyOnly = value;
                try
                {
                    // Both buttons follow the flag together, and exceptions from the views are
                    // swallowed.
                    if (_layout != null)
                    {
                        _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnNegative).Enabled = !_readyOnly;
                        _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnPositive).Enabled = !_readyOnly;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public event getOption OptionEvent;
        public event getRecommendations RecommendationsEvent;

        /// <summary>
        /// Create a new custom RadioButton
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="question">Referenced for the custom control</param>
        public CustomRadioButton(Activity activity, string question, ResponseItem response) : base(activity)
        {
            _activity = activity;
            _response = response;
            _data = _response.Options;
            AddChild(question);
        }

        /// <summary>
        /// Only these two buttons count; either one being checked passes.
        /// </summary>
        private bool IsChecked()
        {
            var negativeBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnNegative);
            var positiveBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnPositive);
            return negativeBtn.Checked || positiveBtn.Checked;
        }

        /// <summary>
        /// To set the selected item
        /// </summary>
        /// <param name="index">Index of item</param>
        public void SetSelectedItem(int index)
        {
            var negativeBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnNegative);
            var positiveBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnPositive);

            // Index 0 checks the negative button and any other index the positive one. Setting
            // Checked fires CheckedChange, so a restore raises the same events as a tap.
            if (index == 0)
            {
                negativeBtn.Checked = true;
            }
            else
            {
                positiveBtn.Checked = true;
            }
        }

        private void AddChild(string question)
        {
            _layout = (LinearLayout)_activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomRadioButton, null);
            var negativeBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnNegative);
            var positiveBtn = _layout.FindViewById<RadioButton>(Eldavel.Mobile.Shared.Droid.Resource.Id.rbtnPositive);

            _layout.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtQuestion).Text = question?.Trim();

            // Tag is read while the constructor is still running, before a caller can set it, so
            // the layout's id is 0 (Convert.ToInt32 of null). The caller sets the control's own Id.
            _layout.Id = Tag.ToInt32();

            // Tags 0 and 1 lead each button back to its option in _data.
            negativeBtn.Text = _data[0].Text;
            positiveBtn.Text = _data[1].Text;
            negativeBtn.Tag = 0;
            positiveBtn.Tag = 1;
            negativeBtn.CheckedChange += RadioButtonCheckChanged;
            positiveBtn.CheckedChange += RadioButtonCheckChanged;

            AddView(_layout);
        }

        private void RadioButtonCheckChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioButton = sender as RadioButton;
            // Unchecking also fires CheckedChange, so only the newly checked button reports.
            if (!e.IsChecked)
                return;

            OptionEvent?.Invoke(Tag.ToString(), _data[radioButton.Tag.ToInt32()]);

            if (_data[radioButton.Tag.ToInt32()].Recommendation != null)
            {
                RecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString(), Recommendation = _data[radioButton.Tag.ToInt32()].Recommendation });
                return;
            }

            // An option without a recommendation still raises the event, with Recommendation left
            // unset.
            RecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString() });
        }
    }
}
