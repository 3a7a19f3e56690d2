/*
 * A single-choice question that lists every option of the response as a radio button in a
 * RadioGroup. Each button's view Id is its index into the options. ReadOnly, CheckedValidation,
 * SetSelectedItem and the change handler all find buttons by that Id and map them back to options.
 * A newly checked button raises OptionEvent with the control's Tag and its option.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Eldavel.Mobile.Shared.Models;

namespace Android.Widget
{
    public sealed class CustomRadioButtonList : LinearLayout, ICustomControl
    {
        #region Variables

        private RadioGroup _rdoGroup;
        private readonly List<Option> _data;
        private readonly Activity _activity;
        private LinearLayout _layout;
        private readonly ResponseItem _response;
        private bool _readyOnly;

        #endregion

        /// <summary>
        /// Validation is read without a null check; an optional question passes without inspecting
        /// the buttons.
        /// </summary>
        public bool IsValidate => !_response.Validation.Mandatory || CheckedValidation();

        public bool ReadOnly
        {
            get => _readyOnly;
            set
            {
                _readyOnly = value;
                try
                {
                    // AddChild sets _rdoGroup, so after construction each button's Enabled follows
                    // the flag; exceptions are swallowed.
                    if (_rdoGroup != null)
                    {
                        for (var i = 0; i < _data.Count; i++)
                        {
                            _rdoGroup.FindViewById<RadioButton>(i).Enabled = !_readyOnly;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public event getOption OptionEvent;

        /// <summary>
        /// Create a new custom RadioButtonList
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="question">Referenced for the custom control</param>
        public CustomRadioButtonList(Activity activity, string question, ResponseItem response) : base(activity)
        {
            _activity = activity;
            _response = response;
            _data = _response.Options;
            AddChild(question);
        }

        /// <summary>
        /// To set the selected item
        /// </summary>
        /// <param name="index">Index of item</param>
        public void SetSelectedItem(int index, string recommendation)
        {
            // The group is looked up again, and the button whose Id equals index is checked, which
            // fires the change handler and raises OptionEvent.
            _rdoGroup = _layout.FindViewById<RadioGroup>(Eldavel.Mobile.Shared.Droid.Resource.Id.radioListGroup);
            _rdoGroup.FindViewById<RadioButton>(index).Checked = true;
        }

        private void AddChild(string question)
        {
            _layout = (LinearLayout)_activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomRadioButtonList, null);
            _rdoGroup = _layout.FindViewById<RadioGroup>(Eldavel.Mobile.Shared.Droid.Resource.Id.radioListGroup);

            _layout.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtQuestion).Text = question?.Trim();

            for (var i = 0; i < _data.Count; i++)
            {
                // Id is the loop index, so ids run from 0 to Count-1 and FindViewById(i) returns
                // the i-th option's button; Tag carries the option's Value.
                var rbn = new RadioButton(_activity)
                {
                    Text = _data[i].Text,
                    Tag = _data[i].Value,
                    Id = i
                };
                rbn.CheckedChange += RadioButtonCheckChanged;
                _rdoGroup.AddView(rbn);
            }

            AddView(_layout);
        }

        private bool CheckedValidation()
        {
            // Returns as soon as any button is checked; an empty option list always fails.
            for (var i = 0; i < _data.Count; i++)
            {
                if (_rdoGroup.FindViewById<RadioButton>(i).Checked)
                {
                    return true;
                }
            }
            return false;
        }

        private void RadioButtonCheckChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioButton = sender as RadioButton;
            // Only the newly checked button reports; the one being unchecked is ignored.
            if (!e.IsChecked)
                return;

            OptionEvent?.Invoke(Tag.ToString(), _data[radioButton.Id]);
        }
    }
}
