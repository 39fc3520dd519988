// Stand-in for UnityEngine's Physics, Ray, RaycastHit and LayerMask: there is no physics world, so rays hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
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
