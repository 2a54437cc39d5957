// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// JSON.Parse reads JSON text into JSONNode trees; the reading itself is done by System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return new JSONObject();
            }
            // Malformed text throws a JsonException in this stub, unlike SimpleJSON's own lenient
            // parser, which accepts input such as unquoted keys.
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return FromElement(document.RootElement);
            }
        }

        private static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject jsonObject = new JSONObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        jsonObject[property.Name] = FromElement(property.Value);
                    }
                    return jsonObject;
                case JsonValueKind.Array:
                    JSONArray jsonArray = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        jsonArray[jsonArray.Count] = FromElement(item);
                    }
                    return jsonArray;
                case JsonValueKind.String:
                    return new JSONString(element.GetString());
                case JsonValueKind.Number:
                    return new JSONNumber(element.GetDouble());
                case JsonValueKind.True:
                    return new JSONBool(true);
                case JsonValueKind.False:
                    return new JSONBool(false);
                default:
                    return new JSONNull();
            }
        }
    }
}
