// Stand-in for MiniJSON, handing on to System.Text.Json: Deserialize answers Dictionary<string, object>,
// List<object>, long, double, string, bool and null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		public static string Serialize(object obj) {
			return obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType());
		}

		/// <summary>
		/// A null string throws here, whereas MiniJSON returns null.
		/// </summary>
		public static object Deserialize(string json) {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				return Convert(doc.RootElement);
			}
		}

		static object Convert(JsonElement e) {
			long l;
			switch (e.ValueKind) {
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary((p) => p.Name, (p) => Convert(p.Value));
			case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
			case JsonValueKind.Number: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
