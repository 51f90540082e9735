// Stand-in for the MiniJSON parser (stubs/Unity): hands the text on to System.Text.Json and answers in MiniJSON's shapes.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long, other
		// numbers as double; null for text that does not parse.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						obj[p.Name] = convert(p.Value);
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.TryGetInt64(out long whole) ? (object)whole : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
