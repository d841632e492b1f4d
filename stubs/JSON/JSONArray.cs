// Stand-in for the JSON library's JSONArray: a list of values, written as JSON text.
using System.Collections;
using System.Collections.Generic;

public class JSONArray : IEnumerable<JSONValue>
{
    private readonly List<JSONValue> _values = new List<JSONValue>();

    public void Add(JSONValue value)
    {
        _values.Add(value);
    }

    public IEnumerator<JSONValue> GetEnumerator()
    {
        return _values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public override string ToString()
    {
        return "[" + string.Join(",", _values) + "]";
    }
}
