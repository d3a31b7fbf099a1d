// Stand-in for MiniJSON: JSON text to dictionaries, lists and plain values, read with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		public static object Deserialize(string json) {
			if (json == null) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return Convert(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long n;
				// Here 1e5 gives the double 100000; MiniJSON parses point-free numbers as long, so
				// 1e5 fails to 0.
				return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
