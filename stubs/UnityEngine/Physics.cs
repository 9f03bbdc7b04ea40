// Stands in for Unity's Camera (orthographic, looking along +z), Ray, RaycastHit, Collider/BoxCollider and Physics.Raycast.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first live enabled camera tagged "MainCamera", else the first live camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.objects)
                    if (go.IsLive && go.Find(typeof(Camera)) is Camera c && c.enabled)
                    {
                        if (go.tag == "MainCamera") return c;
                        first ??= c;
                    }
                return first;
            }
        }

        float Aspect => Screen.width / (float)Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 eye = transform.position;
            float x = eye.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * Aspect;
            float y = eye.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Ray(new Vector3(x, y, eye.z), new Vector3(0f, 0f, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 eye = transform.position;
            return new Vector3(((w.x - eye.x) / (2f * orthographicSize * Aspect) + 0.5f) * Screen.width,
                               ((w.y - eye.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - eye.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    // The box is center and size in the object's space, scaled by its lossy scale.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 mid = transform.position + Vector3.Scale(scale, center);
            Vector3 s = Vector3.Scale(scale, size);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
            min = mid - half;
            max = mid + half;
        }
    }

    public static class Physics
    {
        // Rays run along +z: the nearest (smallest z) enabled box of an active live object under the ray's x,y
        // within maxDistance; on a tie the later-made object, as it is drawn over the other.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 o = ray.origin;
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is BoxCollider box) || !box.enabled) continue;
                    box.Bounds(out Vector3 min, out Vector3 max);
                    if (o.x < min.x || o.x > max.x || o.y < min.y || o.y > max.y) continue;
                    if (max.z < o.z || min.z > o.z + maxDistance) continue;
                    float z = Math.Max(min.z, o.z);
                    if (z > best) continue;
                    best = z;
                    hitInfo = new RaycastHit { collider = box, point = new Vector3(o.x, o.y, z), distance = z - o.z };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
