// Stand-in for the Eldavel web API: the JSON store file that holds the server's whole state.

using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandIn
{
    /// <summary>
    /// The store file is read on every request and written back after a change, so edits made to
    /// the file while the server runs take effect on the next request.
    /// </summary>
    public sealed class Store
    {
        static readonly JsonNodeOptions NodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        static readonly JsonDocumentOptions DocumentOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { WriteIndented = true };

        readonly string _path;
        readonly object _lock = new object();

        public Store(string path)
        {
            _path = path;
        }

        public IResult Read(Func<JsonObject, IResult> action) => Run(action, false);

        public IResult Change(Func<JsonObject, IResult> action) => Run(action, true);

        IResult Run(Func<JsonObject, IResult> action, bool save)
        {
            lock (_lock)
            {
                var data = Parse(File.ReadAllText(_path)).AsObject();
                var result = action(data);
                if (save)
                    File.WriteAllText(_path, data.ToJsonString(WriteOptions));
                return result;
            }
        }

        public static JsonNode Parse(string json) => JsonNode.Parse(json, NodeOptions, DocumentOptions);

        public static JsonArray List(JsonObject data, string name)
        {
            if (data[name] is JsonArray list)
                return list;
            list = new JsonArray();
            data[name] = list;
            return list;
        }

        public static int? Int(JsonNode node, string name)
        {
            if (node?[name] is not JsonValue value)
                return null;
            if (value.TryGetValue(out int number))
                return number;
            return int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : null;
        }

        public static string Text(JsonNode node, string name)
        {
            if (node?[name] is not JsonValue value)
                return null;
            return value.TryGetValue(out string text) ? text : value.ToJsonString();
        }

        public static bool Flag(JsonNode node, string name)
        {
            if (node?[name] is not JsonValue value)
                return false;
            return value.TryGetValue(out bool flag) ? flag : Int(node, name) > 0;
        }

        /// <summary>
        /// Dates in the store and on the wire are ISO 8601 ("yyyy-MM-ddTHH:mm:ss"); empty means
        /// never.
        /// </summary>
        public static DateTime? Date(string text) => string.IsNullOrWhiteSpace(text) ? null : DateTime.Parse(text, CultureInfo.InvariantCulture);

        public static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }
}
