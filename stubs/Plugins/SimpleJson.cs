// Stand-in for the SimpleJson plugin (outside code): DeserializeObject gives dictionaries, lists and plain values.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object> { }

    public class JsonArray : List<object> { }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            // Text that is not valid JSON throws System.Text.Json's JsonException here, unlike
            // SimpleJson, which throws a SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(Convert(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
