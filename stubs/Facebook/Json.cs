// Stand-in for Facebook.MiniJSON.Json: JSON text <-> Dictionary<string, object> / List<object> / string /
// long / double / bool / null, done by System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { using (JsonDocument d = JsonDocument.Parse(json)) return From(d.RootElement); }
			catch (JsonException) { return null; }
		}

		static object From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				// A key that occurs twice makes ToDictionary throw here, whereas MiniJSON keeps
				// the last value for it.
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => From(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(From).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) => JsonSerializer.Serialize(obj);
	}
}
