// Stands in for UnityEngine.GameObject: components, activation, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly long id;
        internal bool active = true;
        internal bool prefabRoot;   // set by Engine.MarkPrefab
        internal bool blank;        // a blank scene reference made by the stand-in

        public Transform transform { get; }
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            id = Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal bool IsLive
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.prefabRoot) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            Engine.HierarchyChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            Engine.Joined(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // An engine or library component the object lacks is added, as the scene would have held it;
        // the game's own scripts are not (null, as in Unity).
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type) => Find(type) ?? (Engine.IsEngineType(type) ? AddComponent(type) : null);

        public T GetComponentInChildren<T>() where T : Component
        {
            Component c = FindInChildren(typeof(T));
            if (c == null && Engine.IsEngineType(typeof(T))) c = AddComponent(typeof(T));
            return (T)c;
        }

        // Depth first, self first; inactive children are searched too.
        internal Component FindInChildren(Type type)
        {
            // Unity's GetComponentInChildren<T>() without arguments skips components on inactive
            // objects.
            Component c = Find(type);
            for (int i = 0; c == null && i < transform.childCount; i++)
                c = transform.GetChild(i).gameObject.FindInChildren(type);
            return c;
        }

        public static GameObject Find(string name)
        {
            // Only the exact name is matched, where Unity's Find also takes a slash-separated path
            // through the hierarchy.
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.IsLive && go.activeInHierarchy) return go;
            return null;
        }
    }
}
