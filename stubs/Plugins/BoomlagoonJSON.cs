// Stand-in for the Boomlagoon JSON plugin (outside code): JSONObject and JSONValue as the channel classes use them.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        public JSONValueType Type;
        public string Str;
        public double Number;
        public bool Boolean;
        public JSONObject Obj;
        public List<JSONValue> Array;

        public static implicit operator JSONValue(string s) { return s == null ? new JSONValue { Type = JSONValueType.Null } : new JSONValue { Type = JSONValueType.String, Str = s }; }
        public static implicit operator JSONValue(double d) { return new JSONValue { Type = JSONValueType.Number, Number = d }; }
        public static implicit operator JSONValue(bool b) { return new JSONValue { Type = JSONValueType.Boolean, Boolean = b }; }
        public static implicit operator JSONValue(JSONObject o) { return o == null ? new JSONValue { Type = JSONValueType.Null } : new JSONValue { Type = JSONValueType.Object, Obj = o }; }

        // The value as JSON text: a string comes quoted, a number as written.
        public override string ToString()
        {
            switch (Type)
            {
                case JSONValueType.String: return JsonSerializer.Serialize(Str);
                case JSONValueType.Number: return Number.ToString(CultureInfo.InvariantCulture);
                case JSONValueType.Boolean: return Boolean ? "true" : "false";
                case JSONValueType.Object: return Obj.ToString();
                case JSONValueType.Array:
                    List<string> items = new List<string>();
                    foreach (JSONValue v in Array) items.Add(v.ToString());
                    return "[" + string.Join(",", items) + "]";
                default: return "null";
            }
        }

        internal static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Object: return JSONObject.From(e);
                case JsonValueKind.Array:
                    JSONValue a = new JSONValue { Type = JSONValueType.Array, Array = new List<JSONValue>() };
                    foreach (JsonElement x in e.EnumerateArray()) a.Array.Add(From(x));
                    return a;
                default: return (string)null;
            }
        }
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        private Dictionary<string, JSONValue> m_Values = new Dictionary<string, JSONValue>();

        // A missing key gives null.
        public JSONValue this[string key]
        {
            get { JSONValue v; return m_Values.TryGetValue(key, out v) ? v : null; }
            set { m_Values[key] = value; }
        }

        public void Remove(string key) { m_Values.Remove(key); }

        // Text that is not a JSON object gives null.
        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(jsonString))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JSONObject From(JsonElement e)
        {
            JSONObject o = new JSONObject();
            foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = JSONValue.From(p.Value);
            return o;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return m_Values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, JSONValue> kv in m_Values)
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append(JsonSerializer.Serialize(kv.Key)).Append(':').Append(kv.Value == null ? "null" : kv.Value.ToString());
            }
            return sb.Append('}').ToString();
        }
    }
}
