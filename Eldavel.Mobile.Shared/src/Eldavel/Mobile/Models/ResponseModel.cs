using System.Collections.Generic;

namespace Eldavel.Mobile.Models
{
    /// <summary>
    /// A saved answer, stored as JSON in Asset_Response.Response: one value for most questions,
    /// every ticked value for check boxes.
    /// </summary>
    public class ResponseModel
    {
        public List<Response> Values { get; set; }
    }

    public class Response
    {
        public string Value { get; set; }
        public string RAGResult { get; set; }
        public string Recommendation { get; set; }
    }
}
