// Stand-in for the JSON library's JSONObject: named values, parsed (by System.Text.Json) from and
// written as JSON text.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    private readonly Dictionary<string, JSONValue> _values = new Dictionary<string, JSONValue>();

    public void Add(string key, JSONValue value)
    {
        _values[key] = value;
    }

    public JSONObject GetObject(string key)
    {
        JSONValue value;
        return _values.TryGetValue(key, out value) ? value.Obj : null;
    }

    public JSONArray GetArray(string key)
    {
        JSONValue value;
        return _values.TryGetValue(key, out value) ? value.Array : null;
    }

    public double GetNumber(string key)
    {
        JSONValue value;
        return _values.TryGetValue(key, out value) ? value.Number : 0;
    }

    // The object that the text holds, or null where it holds none.
    public static JSONObject Parse(string text)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return document.RootElement.ValueKind == JsonValueKind.Object ? From(document.RootElement) : null;
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    internal static JSONObject From(JsonElement element)
    {
        JSONObject obj = new JSONObject();
        foreach (JsonProperty property in element.EnumerateObject()) obj.Add(property.Name, JSONValue.From(property.Value));
        return obj;
    }

    public override string ToString()
    {
        return "{" + string.Join(",", _values.Select(pair => JsonSerializer.Serialize(pair.Key) + ":" + pair.Value)) + "}";
    }
}
