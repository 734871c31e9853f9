// Stand-in for SimpleJSON: JSON.Parse and the JSONNode reads the game makes; parsing is System.Text.Json's.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement.Clone(), true);
	}

	public class JSONNode
	{
		readonly JsonElement e;
		readonly bool exists;
		internal JSONNode(JsonElement e, bool exists) { this.e = e; this.exists = exists; }

		public JSONNode this[string key] =>
			exists && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) ? new JSONNode(v, true) : new JSONNode(default, false);

		public string Value => !exists ? "" : e.ValueKind switch
		{
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Null => "",
			_ => e.GetRawText()
		};

		public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
		public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
		/// <summary>
		/// Text that is neither true nor false is read as a number here, so "abc" gives false,
		/// unlike SimpleJSON, which gives true for any non-empty value.
		/// </summary>
		public bool AsBool => bool.TryParse(Value, out bool b) ? b : AsFloat != 0f;

		public static implicit operator string(JSONNode n) => n == null || !n.exists ? null : n.Value;
		public override string ToString() => exists ? e.GetRawText() : "";
	}
}
