// Stand-in for UnityEngine's Physics, Ray, RaycastHit and LayerMask: of the physics world only the box colliders, which a ray
// hits as axis-aligned boxes (rotation is not taken into account), the nearest first; a ray that starts inside a box misses it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float nearest = maxDistance;
            foreach (GameObject go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    // The slabs of the box's three axes: the ray is inside all three from enter to exit.
                    Vector3 c = go.transform.position + box.center, half = Vector3.Scale(box.size, go.transform.lossyScale) * 0.5f;
                    float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                    float[] h = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
                    float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        if (d[i] == 0f) { if (Mathf.Abs(o[i]) > h[i]) exit = float.NegativeInfinity; continue; }
                        float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                        enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                        exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                    }
                    if (!box.enabled || enter < 0f || enter > exit || enter > nearest) continue;
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers plus the project's own UI layer.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "UILayer", 8 },
        };

        public int value { get; set; }

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
    }
}
