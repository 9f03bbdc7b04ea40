// Stands in for Unity's serialization: Instantiate's copy of a hierarchy and the scene's blank references.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // What Unity serializes: public or [SerializeField] instance fields of the game's classes; for the
        // stand-in's own components every field they declare below the engine's base classes.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool IsGameSerializable(Type t) => t.IsClass && !t.IsAbstract && !IsEngineType(t) && t.Assembly != typeof(object).Assembly
            && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An asset such as a ScriptableObject throws here, while Unity's Instantiate copies
            // it.
            if (Object.IsNull(source)) throw new ArgumentException("Instantiate needs a GameObject or a component.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var (from, to) in pairs)
            {
                foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            if (!inScene) AwakeTree(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name) { tag = s.tag, active = s.active, blank = s.blank };
            d.transform.Attach(parent);
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localScale = s.transform.localScale;
            d.transform.localRotation = s.transform.localRotation;
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component copy = d.AddRaw(c.GetType());
                copy.filled = true;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.transform.children)
                CloneTree(child.gameObject, d.transform, map, pairs);
            return d;
        }

        // References into the cloned hierarchy point to the clones; arrays and [Serializable] objects are copied.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Type element = t.GetElementType();
                if (array.Rank != 1 || element.IsValueType || element == typeof(string)) return array.Clone();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            // A List, Dictionary or other library object goes to the clone as the same instance
            // here, where Unity copies a serialized List and leaves unserialized types at their
            // defaults.
            if (!IsGameSerializable(t)) return value;
            // Two fields that share one [Serializable] object still share its single copy here,
            // where Unity serializes plain [Serializable] fields by value and gives the clone
            // separate copies.
            if (map.TryGetValue(value, out object done)) return done;
            object clone = New(t);
            map[value] = clone;
            foreach (FieldInfo f in Fields(t)) f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // ---- blank scene references ----

        // What the scene would have held in a field the Inspector sets and the player left empty.
        static void FillBlanks(Component c)
        {
            if (c.filled) return;
            c.filled = true;
            if (!IsEngineType(c.GetType())) Fill(c, c.GetType(), c.go, 0);
        }

        static void Fill(object target, Type type, GameObject holder, int depth)
        {
            foreach (FieldInfo f in Fields(type))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (v == null || (v is Object o && Object.IsNull(o)))
                {
                    v = Blank(ft, f.Name, holder);
                    if (v != null) f.SetValue(target, v);
                }
                if (v != null && depth < 8 && IsGameSerializable(v.GetType())) Fill(v, v.GetType(), holder, depth + 1);
            }
        }

        static object Blank(Type ft, string name, GameObject holder)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), new int[ft.GetArrayRank()]);
            if (IsGameSerializable(ft)) return New(ft);
            if (!IsEngineType(ft) || ft.IsAbstract) return null;
            // An empty GameObject, Transform or component field gets a new blank child of the
            // holder here, and an asset field a new named asset, where in Unity the field stays
            // null.
            if (ft == typeof(GameObject)) return BlankChild(holder, name);
            if (ft == typeof(Transform)) return BlankChild(holder, name).transform;
            if (typeof(Component).IsAssignableFrom(ft)) return BlankChild(holder, name).AddComponent(ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                var asset = (Object)Activator.CreateInstance(ft, true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        static GameObject BlankChild(GameObject holder, string name)
        {
            var go = new GameObject(name) { blank = true };
            go.transform.Attach(holder.transform);
            return go;
        }
    }
}
