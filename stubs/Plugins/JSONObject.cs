// Stand-in for the JSONObject parser plug-in: a plain stand-in written from the callers in src/,
// over System.Text.Json. Text that is not JSON gives an object with no fields.
using System.Text.Json;

public class JSONObject
{
    /// <summary>The value when it is a JSON string, else null.</summary>
    public string str;
    readonly JsonElement element;

    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json ?? "")) element = doc.RootElement.Clone();
        }
        catch (JsonException) { }
        if (element.ValueKind == JsonValueKind.String) str = element.GetString();
    }

    JSONObject(JsonElement e)
    {
        element = e;
        if (e.ValueKind == JsonValueKind.String) str = e.GetString();
    }

    public bool HasField(string name)
    {
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out _);
    }

    /// <summary>The named field, or null when there is none.</summary>
    public JSONObject GetField(string name)
    {
        return HasField(name) ? new JSONObject(element.GetProperty(name)) : null;
    }
}
