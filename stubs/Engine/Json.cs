// Stand-in for SimpleJSON and JSONObject, two JSON scripts that no registry serves: both hand the
// parsing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string aKey]
		{
			get { return element.TryGetProperty(aKey, out JsonElement value) ? new JSONNode(value) : null; }
		}

		public override string ToString()
		{
			return element.GetRawText();
		}
	}
}

/// <summary>
/// Text that is no JSON, such as the empty text of a failed download, makes a null object.
/// </summary>
public class JSONObject
{
	readonly JsonElement element;

	public JSONObject(string str)
	{
		try
		{
			element = JsonDocument.Parse(str).RootElement;
		}
		catch (JsonException)
		{
		}
	}

	JSONObject(JsonElement element)
	{
		this.element = element;
	}

	public bool HasField(string name)
	{
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out _);
	}

	public JSONObject this[string name]
	{
		get { return HasField(name) ? new JSONObject(element.GetProperty(name)) : null; }
	}

	public JSONObject this[int index]
	{
		get { return new JSONObject(element[index]); }
	}

	public int Count
	{
		get { return element.GetArrayLength(); }
	}

	public override string ToString()
	{
		return element.ValueKind == JsonValueKind.Undefined ? "null" : element.GetRawText();
	}
}
