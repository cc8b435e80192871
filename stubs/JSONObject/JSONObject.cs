// Stand-in for JSONObject (a small JSON library for Unity): a parsed JSON value, handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement _element;
	readonly bool _ok;
	public string str;
	public long i;

	JSONObject(JsonElement element)
	{
		_element = element;
		_ok = true;
		if (element.ValueKind == JsonValueKind.String) str = element.GetString();
		else if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long n)) i = n;
		else if (element.ValueKind == JsonValueKind.Number) i = (long)element.GetDouble();
	}

	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str ?? ""))
			{
				_element = doc.RootElement.Clone();
				_ok = true;
			}
		}
		catch (JsonException) { }
	}

	public bool HasField(string name)
	{
		return _ok && _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(name, out _);
	}

	public JSONObject this[string name]
	{
		get { return HasField(name) ? new JSONObject(_element.GetProperty(name)) : null; }
	}
}
