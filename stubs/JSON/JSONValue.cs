// Stand-in for the JSON library that GGJ2014 saves with (JSONObject, JSONArray, JSONValue):
// a number, an object or an array.
using System.Globalization;
using System.Text.Json;

public class JSONValue
{
    private readonly double _number;
    internal readonly JSONObject Obj;
    internal readonly JSONArray Array;

    public JSONValue(double number)
    {
        _number = number;
    }

    public JSONValue(JSONObject obj)
    {
        Obj = obj;
    }

    public JSONValue(JSONArray array)
    {
        Array = array;
    }

    public double Number
    {
        get { return _number; }
    }

    internal static JSONValue From(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                return new JSONValue(JSONObject.From(element));
            case JsonValueKind.Array:
                JSONArray array = new JSONArray();
                foreach (JsonElement item in element.EnumerateArray()) array.Add(From(item));
                return new JSONValue(array);
            default:
                // Anything else is read as a number: GetDouble throws on strings, booleans and
                // null, which the library's JSONValue holds as values.
                return new JSONValue(element.GetDouble());
        }
    }

    public override string ToString()
    {
        if (Obj != null) return Obj.ToString();
        if (Array != null) return Array.ToString();
        return _number.ToString("R", CultureInfo.InvariantCulture);
    }
}
