// Replacement for MiniJSON: parsing is handed on to System.Text.Json, giving Dictionary<string,
// object>, List<object>, strings, numbers (long or double), bools and null; bad JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize (string json)
		{
			try {
				using (var document = JsonDocument.Parse (json))
					return Convert (document.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		private static object Convert (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				return e.EnumerateObject ().ToDictionary (p => p.Name, p => Convert (p.Value));
			case JsonValueKind.Array:
				return e.EnumerateArray ().Select (Convert).ToList ();
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64 (out l) ? (object)l : e.GetDouble ();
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
