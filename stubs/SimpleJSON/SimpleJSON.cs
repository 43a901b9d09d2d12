// Stand-in for the SimpleJSON library, built on System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string s) => new JSONNode(JsonSerializer.Deserialize<JsonElement>(s));
    }

    public class JSONNode
    {
        protected JsonElement e;
        public JSONNode(JsonElement e) { this.e = e; }
        public JSONNode this[string k] => new JSONNode(e.ValueKind == JsonValueKind.Object && e.TryGetProperty(k, out var v) ? v : default);
        public string Value => e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Undefined ? "" : e.GetRawText();
        public int AsInt => int.TryParse(Value, out int i) ? i : 0;
        /// <summary>
        /// Only the exact text "true" gives true in this stub; SimpleJSON parses true and false in
        /// any letter case and counts any other non-empty value as true.
        /// </summary>
        public bool AsBool => Value == "true";
        public JSONArray AsArray => new JSONArray(e);
        public JSONObject AsObject => new JSONObject(e);
        public static implicit operator string(JSONNode n) => n?.Value;
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        public JSONArray(JsonElement e) : base(e) { }
        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (e.ValueKind == JsonValueKind.Array)
                foreach (var x in e.EnumerateArray()) yield return new JSONNode(x);
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class JSONObject : JSONNode
    {
        public JSONObject(JsonElement e) : base(e) { }
    }
}
