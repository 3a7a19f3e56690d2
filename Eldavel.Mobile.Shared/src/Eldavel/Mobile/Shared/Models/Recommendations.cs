namespace Eldavel.Mobile.Shared.Models
{
    /// <summary>
    /// An answer being worked on in the task form; Tag is the observation id as text.
    /// </summary>
    public class Recommendations
    {
        public string Tag { get; set; }
        public int TypeID { get; set; }
        public int TaskObsID { get; set; }
        public string Value { get; set; }
        public string RagResult { get; set; }
        public string Recommendation { get; set; }
    }
}
