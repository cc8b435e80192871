// Stand-in for JSONObject (a small JSON library for Unity): a parsed JSON value, handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement _element;
	public string str;
	public long i;

	JSONObject(JsonElement element)
	{
		_element = element;
		if (element.ValueKind == JsonValueKind.String) str = element.GetString();
		else if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long n)) i = n;
		else if (element.ValueKind == JsonValueKind.Number) i = (long)element.GetDouble();
	}

	/// <summary>Throws on text that is not JSON, as its caller expects.</summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		using (JsonDocument doc = JsonDocument.Parse(str ?? ""))
		{
			_element = doc.RootElement.Clone();
		}
	}

	public bool HasField(string name)
	{
		return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(name, out _);
	}

	public JSONObject this[string name]
	{
		get { return HasField(name) ? new JSONObject(_element.GetProperty(name)) : null; }
	}
}
