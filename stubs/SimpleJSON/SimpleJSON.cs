/*
 * Stand-in for the SimpleJSON library, which no registry serves: a small node tree over
 * System.Text.Json with the members the scripts call. A missing key or index gives a node
 * that compares equal to null, reads AsBool false and AsArray empty.
 */
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		protected JsonElement? element;

		public JSONNode(JsonElement? element) {
			this.element = element;
		}

		bool Is(JsonValueKind kind) {
			return element.HasValue && element.Value.ValueKind == kind;
		}

		public JSONNode this[string key] {
			get {
				JsonElement v;
				return Is(JsonValueKind.Object) && element.Value.TryGetProperty(key, out v) ? new JSONNode(v) : new JSONNode(null);
			}
		}

		public JSONNode this[int index] {
			get {
				return Is(JsonValueKind.Array) && index >= 0 && index < element.Value.GetArrayLength() ? new JSONNode(element.Value[index]) : new JSONNode(null);
			}
		}

		public string Value {
			get {
				if (!element.HasValue) {
					return "";
				}
				return Is(JsonValueKind.String) ? element.Value.GetString() : element.Value.GetRawText();
			}
		}

		public bool AsBool {
			get {
				bool b;
				return Is(JsonValueKind.True) || (Is(JsonValueKind.String) && bool.TryParse(Value, out b) && b);
			}
		}

		public int AsInt {
			get {
				int i;
				return int.TryParse(Value, out i) ? i : 0;
			}
		}

		public JSONArray AsArray {
			// A node that holds an object, a number or a string gives an empty array here, with
			// Count 0; SimpleJSON's AsArray gives null for such a node.
			get { return new JSONArray(Is(JsonValueKind.Array) ? element : null); }
		}

		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				return new JSONNode(doc.RootElement.Clone());
			}
		}

		public static bool operator ==(JSONNode a, object b) {
			if (b == null) {
				return ReferenceEquals(a, null) || !a.element.HasValue;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			return this == obj;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class JSONArray : JSONNode {
		public JSONArray(JsonElement? element) : base(element) {
		}

		public int Count {
			get { return element.HasValue ? element.Value.GetArrayLength() : 0; }
		}
	}

	public static class JSON {
		public static JSONNode Parse(string text) {
			return JSONNode.Parse(text);
		}
	}
}
