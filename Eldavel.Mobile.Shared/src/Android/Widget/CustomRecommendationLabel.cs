/*
 * A label that shows a recommendation text with a cancel image beside it. Tapping either the text
 * or the image raises GetRecommendationsEvent with the control's Tag, the typeID and value given
 * at construction, and a null recommendation.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Eldavel.Mobile.Shared.Models;

namespace Android.Widget
{
    public sealed class CustomRecommendationLabel : LinearLayout
    {
        public event getRecommendations GetRecommendationsEvent;

        #region Variables

        private readonly int _typeID;
        private readonly string _value;

        #endregion

        /// <summary>
        /// New custom recommendation label
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="recommendationText">Recommendation text for label</param>
        /// <param name="typeID">ID qtype for recommendation</param>
        /// <param name="value">Value for tag</param>
        /// <param name="cancelVisible">Visibility for the cancel button</param>
        public CustomRecommendationLabel(Activity activity, string recommendationText, int typeID, string value, bool cancelVisible = true) : base(activity)
        {
            _typeID = typeID;
            _value = value;

            var view = activity.LayoutInflater.Inflate(Eldavel.Mobile.Shared.Droid.Resource.Layout.CustomRecommendationLabel, null);
            var txtRecommendationText = view.FindViewById<TextView>(Eldavel.Mobile.Shared.Droid.Resource.Id.textView);
            var cancelBtn = view.FindViewById<ImageView>(Eldavel.Mobile.Shared.Droid.Resource.Id.imageView);
            txtRecommendationText.Text = recommendationText;
            txtRecommendationText.Click += RaiseClickEvent;
            cancelBtn.Click += RaiseClickEvent;
            // Gone also removes the image's space; the text alone still raises the event when
            // tapped.
            cancelBtn.Visibility = cancelVisible ? ViewStates.Visible : ViewStates.Gone;
            AddView(view);
        }

        private void RaiseClickEvent(object sender, EventArgs e)
        {
            // Tag is read at click time, so it must be set before the first tap.
            GetRecommendationsEvent?.Invoke(new Recommendations { Tag = Tag.ToString(), Recommendation = null, TypeID = _typeID, Value = _value });
        }
    }
}
