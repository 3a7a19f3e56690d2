/*
 * A checkbox question view: the constructor inflates a layout holding the question text and adds
 * one CheckBox per response option, using the option's index as the view id, so every later lookup
 * finds a box with FindViewById. Validation counts the checked boxes against the response's
 * Mandatory, Min and Max rules and keeps the resulting message for ErrorMessage. Each check change
 * rebuilds the list of checked options, serialises it to JSON and raises OptionEvent with the
 * control's Tag and the changed option's data.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Widget
{
    public sealed class CustomCheckBox : LinearLayout, ICustomControl
    {
        /// <summary>
        /// Holds the last message set by ValidateCheckBox; an empty string marks a passing check.
        /// </summary>
        private string _errorMessage;
        private readonly List<Option> _data;
        private readonly ResponseItem _response;
        private readonly LinearLayout _ckBoxLayout;
        private bool _readyOnly = false;

        public event getCheckBox OptionEvent;

        public string ErrorMessage
        {
            // Null and empty both read as null, so callers only need a null test.
            get => _errorMessage.IsNullOrEmpty() ? null : _errorMessage;
        }

        public bool IsValidate
        {
            get
            {
                if (_response?.Validation == null)
                    return true;

                // An optional question with nothing checked passes; once any box is checked, Min
                // and Max apply even when the question is not mandatory.
                if (!_response.Validation.Mandatory && CheckedCount() == 0)
                    return true;

                return ValidateCheckBox();
            }
        }

        public bool ReadOnly
        {
            get { return _readyOnly; }
            set
            {
                _readyOnly = value;
                try
                {
                    if (_ckBoxLayout != null)
                    {
                        // Boxes are found by their index ids; any exception is caught and ignored
                        // after the flag has already been stored.
                        for (var i = 0; i < _data.Count; i++)
                        {
                            _ckBoxLayout.FindViewById<CheckBox>(i).Enabled = !_readyOnly;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private int CheckedCount()
        {
            var count = 0;
            for (var i = 0; i < _data.Count; i++)
            {
                if (_ckBoxLayout.FindViewById<CheckBox>(i).Checked)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Checks run Max, then Min, then at least one; with Min 2 and Max 3, four checked fails on
        /// Max and one checked fails on Min. A zero count only reaches the last test for mandatory
        /// questions, because IsValidate has already passed an optional question with nothing
        /// checked.
        /// </summary>
        private bool ValidateCheckBox()
        {
            var count = CheckedCount();
            if (_response.Validation?.Max != null)
            {
                if (count > _response.Validation.Max)
                {
                    _errorMessage = Constants.ALERT_CANNOTCHECKMORE.Format(_response.Validation.Max);
                    return false;
                }
            }

            if (_response.Validation.Min != null)
            {
                if (count < _response.Validation.Min)
                {
                    // A Min of exactly 1 selects the single-option message; any other Min is
                    // formatted into the minimum message.
                    _errorMessage = string.Format(_response.Validation.Min == 1 ? Constants.ALERT_SELECTATLEASTONEOPTION : Constants.ALERT_SELECTATLEASTMINIMUMOPTION, _response.Validation.Min);
                    return false;
                }
            }

            if (count < 1)
            {
                _errorMessage = Constants.ALERT_SELECTATLEASTONEOPTION;
                return false;
            }

            // Clearing to empty makes ErrorMessage return null after an earlier failure.
            _errorMessage = string.Empty;
            return true;
        }

        public CustomCheckBox(Android.App.Activity activity, String question, ResponseItem response) : base(activity)
        {
            View view = activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomCheckBox, null);
            this._response = response;
            this._data = _response.Options;

            view.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtQuestion).Text = question?.Trim();
            _ckBoxLayout = view.FindViewById<LinearLayout>(Eldavel.Mobile.Shared.Droid.Resource.Id.ckBoxList);
            for (var i = 0; i < _data.Count; i++)
            {
                // Id = i is the index every other member passes to FindViewById, so ids run from 0
                // to Count - 1; Tag carries the option value.
                var checkbox = new CheckBox(activity) { Text = _data[i].Text, Tag = _data[i].Value, Id = i };
                checkbox.CheckedChange += Cus_CheckedChange;
                _ckBoxLayout.AddView(checkbox);
            }
            AddView(view);
        }

        /// <summary>
        /// index must be an option position from 0 to Count - 1. Setting Checked on an unchecked
        /// box fires CheckedChange, so OptionEvent is raised as if the user had ticked it.
        /// </summary>
        public void SetCheckedItem(int index)
        {
            var ckBox = _ckBoxLayout.FindViewById<CheckBox>(index);
            ckBox.Checked = true;
        }

        public void SetEnabled(int index, bool flag)
        {
            var ckBox = _ckBoxLayout.FindViewById<CheckBox>(index);
            ckBox.Enabled = flag;
        }

        private void Cus_CheckedChange(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            var checkbox = sender as CheckBox;

            // Built from the state after the change, so the toggled box is included when checked
            // and left out when unchecked.
            var selectedValues = new List<Eldavel.Mobile.Models.Response>();

            for (var i = 0; i < _data.Count; i++)
            {
                if (_ckBoxLayout.FindViewById<CheckBox>(i).Checked)
                {
                    selectedValues.Add(new Eldavel.Mobile.Models.Response
                    {
                        Value = _data[i].Value,
                        RAGResult = _data[i].RAGResult,
                        Recommendation = _data[i].Recommendation
                    });
                }
            }

            // On uncheck the JSON is null when no box is left checked, the recommendation is null
            // and the flag is false; on check the JSON is always sent, with the option's
            // recommendation and true.
            if (!e.IsChecked)
            {
                OptionEvent?.Invoke(Tag.ToString(), selectedValues.Count == 0 ? null : new Eldavel.Mobile.Models.ResponseModel { Values = selectedValues }.ConvertObjectToJson(),
                _data[checkbox.Id].Value, null, _data[checkbox.Id].RAGResult, false);
                return;
            }
            OptionEvent?.Invoke(Tag.ToString(), new Eldavel.Mobile.Models.ResponseModel { Values = selectedValues }.ConvertObjectToJson(),
                _data[checkbox.Id].Value, _data[checkbox.Id].Recommendation, _data[checkbox.Id].RAGResult, true);
        }
    }
}
