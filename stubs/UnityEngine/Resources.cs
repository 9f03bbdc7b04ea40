// Stands in for UnityEngine.Resources: Load(path, type) reads <program dir>/Resources/<path>.json into a new asset of that type.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string clean = Regex.Replace(path ?? "", "/+", "/").TrimStart('/');
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", clean + ".json");
            if (!File.Exists(file)) return null;
            var asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = Path.GetFileName(clean);
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    // Only public instance fields are filled, unlike Unity, which also loads
                    // private fields marked SerializeField; JSON keys that match no such field are
                    // skipped.
                    FieldInfo f = systemTypeInstance.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (f != null) f.SetValue(asset, Read(p.Value, f.FieldType, file + ": " + p.Name));
                }
            return asset;
        }

        static object Read(JsonElement e, Type t, string where)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt32());
            if (t == typeof(int)) return e.GetInt32();
            if (t == typeof(float)) return e.GetSingle();
            if (t == typeof(double)) return e.GetDouble();
            if (t == typeof(Vector3)) return new Vector3(Num(e, "x", 0f), Num(e, "y", 0f), Num(e, "z", 0f));
            if (t == typeof(Vector2)) return new Vector2(Num(e, "x", 0f), Num(e, "y", 0f));
            if (t == typeof(Color)) return new Color(Num(e, "r", 0f), Num(e, "g", 0f), Num(e, "b", 0f), Num(e, "a", 1f));
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, t.GetElementType(), where), i++);
                return a;
            }
            // Any other field type, such as a List, throws here, while Unity can load lists and
            // nested serializable classes.
            throw new NotSupportedException(where + ": Resources.Load cannot read a " + t.Name);
        }

        static float Num(JsonElement e, string name, float missing) => e.TryGetProperty(name, out JsonElement v) ? v.GetSingle() : missing;
    }
}
