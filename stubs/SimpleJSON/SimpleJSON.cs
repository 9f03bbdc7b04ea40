// Stands in for SimpleJSON (JSONNode, JSONClass), handing the parsing to System.Text.Json.Nodes. As in SimpleJSON, a missing
// key or index reads as a node equal to null, and assigning through it creates it (an object for a key, an array for an index).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonNode node;      // null: missing (or JSON null)
        readonly JSONNode parent;    // where a missing node is created when assigned
        readonly string key;
        readonly int index = -1;

        internal JSONNode(JsonNode node) { this.node = node; }
        JSONNode(JSONNode parent, string key, int index, JsonNode node) { this.parent = parent; this.key = key; this.index = index; this.node = node; }

        public static JSONNode Parse(string aJSON)
        {
            try { return new JSONNode(JsonNode.Parse(aJSON)); }
            catch (JsonException) { return new JSONNode(null); }
        }

        public JSONNode this[string aKey]
        {
            get => new JSONNode(this, aKey, -1, node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null);
        }

        public JSONNode this[int aIndex]
        {
            get => new JSONNode(this, null, aIndex, node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
        }

        public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;

        public string Value
        {
            get => node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : "";
            set => Assign(JsonValue.Create(value));
        }

        public int AsInt
        {
            get => node is JsonValue v && v.TryGetValue(out double d) ? (int)d : int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
            set => Assign(JsonValue.Create(value));
        }

        public float AsFloat
        {
            get => node is JsonValue v && v.TryGetValue(out double d) ? (float)d : float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
            set => Assign(JsonValue.Create(value));
        }

        public bool AsBool
        {
            get => node is JsonValue v && v.TryGetValue(out bool b) ? b : bool.TryParse(Value, out bool p) && p;
            set => Assign(JsonValue.Create(value));
        }

        // Puts a value here, creating this node (and any missing parents) in its parent.
        void Assign(JsonNode value)
        {
            node = value;
            if (parent is null) return;
            if (key != null)
                parent.Container(() => new JsonObject())[key] = value;
            else
            {
                JsonArray a = parent.Container(() => new JsonArray());
                if (index >= 0 && index < a.Count) a[index] = value;
                else a.Add(value);
            }
        }

        T Container<T>(System.Func<T> make) where T : JsonNode
        {
            if (node is T existing) return existing;
            T created = make();
            Assign(created);
            return created;
        }

        public override string ToString() => node?.ToJsonString() ?? "";

        static bool IsMissing(JSONNode n) => ReferenceEquals(n, null) || n.node == null;
        public static bool operator ==(JSONNode a, object b) => b == null ? IsMissing(a) : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JsonObject()) { }
    }
}
