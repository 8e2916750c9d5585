// Stand-in for the MiniJSON-style Json class (Json.jsonDecode): the parsing is System.Text.Json's; objects come back as
// Hashtable, arrays as ArrayList, numbers as double, then string, bool and null; text that isn't JSON gives null.
using System.Collections;
using System.Text.Json;

public static class Json
{
    public static object jsonDecode(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object ToObject(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = ToObject(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
