using System.Collections.Generic;

namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// One question's answer set, read from the JSON held in Asset_Observation.ResponseList.
    /// OptionType is an ObservationControl value.
    /// </summary>
    public class ResponseItem
    {
        public int OptionType { get; set; }
        public List<Option> Options { get; set; }
        public Validation Validation { get; set; }
    }

    public class Option
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string RAGResult { get; set; }
        public string Recommendation { get; set; }

        /// <summary>
        /// Spinner adapters show an option by its text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    public class Validation
    {
        public bool Mandatory { get; set; }
        public int? Max { get; set; }
        public int? Min { get; set; }
        public Threshold Threshold { get; set; }
        public MatchRule Include { get; set; }
        public MatchRule Exclude { get; set; }
    }

    /// <summary>
    /// Numeric answers inside MinThreshold..MaxThreshold are amber, outside red with the
    /// recommendation.
    /// </summary>
    public class Threshold
    {
        public double MinThreshold { get; set; }
        public double MaxThreshold { get; set; }
        public string Recommendation { get; set; }
    }

    public class MatchRule
    {
        public List<string> Contains { get; set; }
        public List<string> Matches { get; set; }
    }

    /// <summary>
    /// The validation part of the same ResponseList JSON.
    /// </summary>
    public class ValidationList
    {
        public Validation Validation { get; set; }
    }
}
