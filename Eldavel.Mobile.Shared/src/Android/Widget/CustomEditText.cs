/*
 * A labelled text box for one question that takes either free text or, for the
 * NumberStepperWithNone type, signed numbers. Every edit passes through Cus_TextChange. For
 * numbers, it rejects bad input against the last accepted value in _before and grades the value
 * against the response's threshold. It then raises TextEvent with the trimmed text, the control's
 * Tag as an int, a RAG text, any recommendation and the type. IsValidate runs ValidateInteger or
 * ValidateText against the response's Validation rules, and a failing check leaves its message for
 * ErrorMessage.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Eldavel.Mobile;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Models;
using Environment = System.Environment;
using InputTypes = Android.Text.InputTypes;
using Object = Java.Lang.Object;

namespace Android.Widget
{
    public sealed class CustomEditText : LinearLayout, ICustomControl
    {
        #region Variables

        /// <summary>
        /// Only the NumberStepperWithNone value changes behaviour; it switches the keyboard, the
        /// validator and the grading to numbers.
        /// </summary>
        private readonly int _type;
        /// <summary>
        /// Validators set this only when they fail, and nothing in the class clears it, so it keeps
        /// the most recent failure text even after a later check passes.
        /// </summary>
        private string _errorMessage;
        private bool _readyOnly;
        /// <summary>
        /// Last numeric text Cus_TextChange accepted; it lets the handler restore the box after bad
        /// input and recognise its own re-entry.
        /// </summary>
        private string _before = string.Empty;

        private readonly EditText _txtAnswer;
        private readonly ResponseItem _response;

        #endregion

        /// <summary>
        /// Maps a null or empty message to null, so callers test for absence with one check.
        /// </summary>
        public string ErrorMessage => !_errorMessage.IsNullOrEmpty() ? _errorMessage : null;

        /// <summary>
        /// Parsed as (not mandatory &amp;&amp; empty) || validator, so an optional field left empty
        /// passes without any check, and a null Validation counts as not mandatory. Otherwise the
        /// validator decides, and ValidateText rewrites the box, which raises TextEvent.
        /// </summary>
        public bool IsValidate => _response.Validation?.Mandatory != true && _txtAnswer.Text.IsNullOrEmpty() || (_type == (int)ObservationControl.NumberStepperWithNone ? ValidateInteger() : ValidateText());

        public bool ReadOnly
        {
            get => _readyOnly;
            set
            {
                _readyOnly = value;
                try
                {
                    if (_txtAnswer != null)
                        _txtAnswer.Enabled = !_readyOnly;
                }
                catch (Exception)
                {
                }
            }
        }

        public event getText TextEvent;

        /// <summary>
        /// Create a new custom text box,
        /// On the text box, you can add formats
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="data">Initial text of the text box</param>
        /// <param name="question">Question or referenced for the text box</param>
        /// <param name="type">Format type</param>
        public CustomEditText(Activity activity, string data, string question, int type, ResponseItem response) : base(activity)
        {
            _type = type;
            _response = response;
            var view = activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomEditText, null);
            view.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtQuestion).Text = question?.Trim();
            _txtAnswer = view.FindViewById<EditText>(Eldavel.Mobile.Shared.Droid.Resource.Id.txtAnswer);
            // Numeric questions get a signed number keyboard and no length filter, because
            // ValidateInteger treats Max as a value, not a length.
            if (type == (int)ObservationControl.NumberStepperWithNone)
            {
                _txtAnswer.SetRawInputType(InputTypes.ClassNumber | InputTypes.NumberFlagSigned);
            }
            else
            {
                // For other types, Max caps the character count while typing; Validation is
                // dereferenced here without a null check.
                if (_response.Validation.Max != null)
                    _txtAnswer.SetFilters(new IInputFilter[] { new InputFilterLengthFilter((int)_response.Validation.Max) });
            }
            // The initial text is set before the handler is attached, so it raises no TextEvent
            // and leaves _before empty.
            _txtAnswer.Text = data;
            _txtAnswer.TextChanged += Cus_TextChange;
            AddView(view);
        }

        /// <summary>
        /// Set data by default
        /// </summary>
        /// <param name="data">Data by default</param>
        public void SetText(string data)
        {
            // Unlike the constructor, this runs with the handler attached, so the value goes
            // through Cus_TextChange, normally raising TextEvent, before the caret moves to the
            // end.
            _txtAnswer.Text = data;
            _txtAnswer.SetSelection(_txtAnswer.Text.Length);
        }

        private bool ValidateInteger()
        {
            var text = _txtAnswer.Text;

            if (_response.Validation == null) return true;

            if (text.IsNullOrEmpty())
            {
                _errorMessage = Constants.MSG_SELECTITEMS;
                return false;
            }

            // Max and Min are numeric bounds here: with Max 10, the text "12" parses to 12 and
            // fails, with a message formatted from 10.
            if (_response.Validation.Max != null)
            {
                var textParsed = text.ConvertDouble();

                if (textParsed > _response.Validation.Max)
                {
                    _errorMessage = Constants.ALERT_INTMAXLENGTH.Format(_response.Validation.Max);
                    return false;
                }
            }

            if (_response.Validation.Min != null)
            {
                var textParsed = text.ConvertDouble();
                if (textParsed < _response.Validation?.Min)
                {
                    _errorMessage = Constants.ALERT_INTMINLENGTH.Format(_response.Validation.Min.ConvertToString());
                    return false;
                }
            }
            return true;
        }

        private bool ValidateText()
        {
            // The trim runs before the null-Validation check, so every call rewrites the box,
            // fires Cus_TextChange and moves the caret to the end.
            _txtAnswer.Text = _txtAnswer.Text.Trim();
            var text = _txtAnswer.Text;
            _txtAnswer.SetSelection(text.Length);

            if (_response.Validation == null) return true;

            // Checks run in a fixed order: empty, length, excluded characters, required
            // characters, required match, forbidden match. The first failure sets the message and
            // returns.
            if (text.Trim().IsNullOrEmpty())
            {
                _errorMessage = Constants.MSG_SELECTITEMS;
                return false;
            }

            // Here Max and Min count characters, so Max 5 rejects "abcdef".
            if (_response.Validation.Max != null)
            {
                if (text.Length > _response.Validation.Max)
                {
                    _errorMessage = Constants.ALERT_MAXLENGTH.Format(_response.Validation.Max);
                    return false;
                }
            }

            if (_response.Validation.Min != null)
            {
                if (text.Length < _response.Validation.Min)
                {
                    _errorMessage = Constants.ALERT_MINLENGTH.Format(_response.Validation.Min);
                    return false;
                }
            }

            if (_response.Validation?.Exclude?.Contains != null)
                if (_response.Validation.Exclude?.Contains?.Count != 0)
                {
                    // All excluded entries are joined and tested character by character: entries
                    // "ab" and "#" give "ab#", so "cat" fails because it contains 'a'.
                    var excludedData = string.Join(string.Empty, _response.Validation.Exclude.Contains);
                    if (excludedData.Any(text.Contains))
                    {
                        _errorMessage = Constants.ALERT_DATACANNOTINCLUDE.Format(excludedData);
                        return false;
                    }
                }

            // Each entry needs at least one of its characters in the text; with entries
            // "0123456789" and "@", the text "abc@" fails on the digits entry.
            if (_response.Validation?.Include?.Contains != null)
                if (_response.Validation.Include?.Contains?.Count != 0)
                    if (_response.Validation.Include.Contains.Any(include => include.ToString().Any(text.Contains) == false))
                    {
                        _errorMessage = Constants.ALERT_DATASHOULDINCLUDE.Format(string.Join(", ", _response.Validation.Include.Contains));
                        return false;
                    }

            // Passes when any entry equals one of the text's comma-separated pieces; it fails only
            // when no entry matches any piece.
            var includeMatches = _response.Validation?.Include?.Matches;
            if (includeMatches != null)
                if (includeMatches.Count != 0)
                    if (includeMatches
                        .Select(includeMatch => text.SplitString(',').FirstOrDefault(x => x.StringEquals(includeMatch.ConvertToString())))
                        .All(item => item == null))
                    {
                        _errorMessage = Constants.ALERT_DATASHOULDMATCH.Format(string.Join(", ",
                            _response.Validation.Include.Matches));
                        return false;
                    }

            // Comparison ignores case in the current culture: with entry "n/a", the text "x,N/A"
            // fails, and the check passes only when no entry equals any piece.
            var excludeMatches = _response.Validation?.Exclude?.Matches;
            if (excludeMatches != null)
                if (excludeMatches?.Count != 0)
                    if (excludeMatches
                        .Select(excludeMatch => text.SplitString(',').FirstOrDefault(x => string.Equals(x, excludeMatch.ToString(), StringComparison.CurrentCultureIgnoreCase)))
                        .All(item => item == null))
                    {
                        return true;
                    }
                    else
                    {
                        _errorMessage = Constants.ALERT_DATASHOULDNOTMATCH.Format(string.Join(", ", _response.Validation.Exclude.Matches));
                        return false;
                    }
            return true;
        }
        private void Cus_TextChange(object sender, TextChangedEventArgs e)
        {
            double doubleData = 0;
            var ragResult = string.Empty;
            var recommendation = string.Empty;
            var data = _txtAnswer.Text.Trim();

            if (_type == (int)ObservationControl.NumberStepperWithNone)
            {
                // A lone minus sign cannot parse yet, so it is kept in _before and no event is
                // raised until digits follow.
                if (data.StringEquals("-"))
                {
                    _before = data;
                    return;
                }

                if (data.IsNullOrEmpty() == false)
                {
                    // Setting Text below triggers this handler again; the match with _before ends
                    // that re-entry. A cleared box empties _before, so the same value typed again
                    // is reported.
                    if (_before.StringEquals(data)) return;

                    // Unparsable text raises no event. A single bad character clears the box, and
                    // that clear re-enters and reports an empty, Green value. Longer bad text is
                    // replaced by _before, whose re-entry stops at the match above.
                    if (!double.TryParse(data, out doubleData))
                    {
                        if (data.Length == 1)
                        {
                            _before = string.Empty;
                            _txtAnswer.Text = string.Empty;
                            return;
                        }

                        if (!_before.IsNullOrEmpty())
                        {
                            _txtAnswer.Text = _before;
                            _txtAnswer.SetSelection(_before.Length);
                        }
                        return;
                    }

                    _before = data.Trim();

                    if (!_before.StringEquals(data))
                    {
                        _txtAnswer.Text = _before;
                        _txtAnswer.SetSelection(_before.Length);
                    }
                }
                else
                    _before = string.Empty;

                // With MinThreshold 5 and MaxThreshold 10, 7 is Amber, while 3 or 12 is Red and
                // carries the threshold's recommendation. In the two listed apps, 7 is Green.
                var threshold = _response?.Validation?.Threshold;
                if (threshold != null && !data.IsNullOrEmpty())
                {
                    // Outside those two apps, a value from MinThreshold to MaxThreshold inclusive is
                    // rated amber. Those apps skip the amber case, so in-band values fall through to
                    // green.
                    if (!AppSettings.App.In(Apps.AssetAuditor, Apps.Legionella) && doubleData >= threshold.MinThreshold && doubleData <= threshold.MaxThreshold)
                    {
                        ragResult = RAG.Amber.GetRAGText();
                        recommendation = null;
                    }
                    else if (doubleData < threshold.MinThreshold || doubleData > threshold.MaxThreshold)
                    {
                        ragResult = RAG.Red.GetRAGText();
                        recommendation = threshold.Recommendation;
                    }
                    else
                    {
                        ragResult = RAG.Green.GetRAGText();
                        recommendation = null;
                    }

                    // A value beyond the Validation bounds keeps its grade but loses the
                    // recommendation; Validation is non-null here because threshold came from it.
                    if ((_response.Validation.Max != null && doubleData > _response.Validation.Max) || (_response.Validation.Min != null && doubleData < _response.Validation?.Min))
                    {
                        recommendation = null;
                    }
                }
                else
                {
                    // Empty numeric text, or a response without a threshold, grades Green.
                    ragResult = RAG.Green.GetRAGText();
                    recommendation = null;
                }
            }
            else
            {
                // Text questions are graded only by presence: empty is Amber, anything else Green,
                // with no recommendation.
                ragResult = data.IsNullOrEmpty() ? RAG.Amber.GetRAGText() : RAG.Green.GetRAGText();
            }

            // The empty recommendation left by the non-Red paths is sent as null.
            TextEvent?.Invoke(data, Tag.ToInt32(), ragResult, recommendation.IsNullOrEmpty() ? null : recommendation, _type);
        }
    }
}
