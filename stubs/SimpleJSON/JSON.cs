// Stand-in for the SimpleJSON library: JSON.Parse, the string indexer and AsInt, as RemoteApiServer calls them.
// Parsing is handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
					return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	public class JSONNode
	{
		private readonly JsonElement element;

		public JSONNode(JsonElement element)
		{
			this.element = element;
		}

		// a missing key gives an empty node, as SimpleJSON does
		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
					return new JSONNode(child);
				return new JSONNode(default(JsonElement));
			}
		}

		public int AsInt
		{
			get
			{
				int value;
				if (element.ValueKind == JsonValueKind.Number && element.TryGetInt32(out value))
					return value;
				if (element.ValueKind == JsonValueKind.String && int.TryParse(element.GetString(), out value))
					return value;
				return 0;
			}
		}

		public override string ToString()
		{
			return element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
		}
	}
}
