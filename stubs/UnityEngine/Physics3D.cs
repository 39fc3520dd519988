// Stand-in for UnityEngine's Collider, BoxCollider and Rigidbody: shape and body settings, kept as set; of the simulation only the
// trigger messages: a trigger box and another box (one of the two on a Rigidbody) that overlap get OnTriggerEnter once, and
// OnTriggerExit when they part, as axis-aligned boxes (rotation is not taken into account).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            Vector3 sa = Vector3.Scale(size, transform.lossyScale) * 0.5f, sb = Vector3.Scale(other.size, other.transform.lossyScale) * 0.5f;
            return Mathf.Abs(a.x - b.x) <= Mathf.Abs(sa.x) + Mathf.Abs(sb.x)
                && Mathf.Abs(a.y - b.y) <= Mathf.Abs(sa.y) + Mathf.Abs(sb.y)
                && Mathf.Abs(a.z - b.z) <= Mathf.Abs(sa.z) + Mathf.Abs(sb.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    // Run by the frame loop before Update, as Unity's physics step runs before it.
    internal static class TriggerContacts
    {
        static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Step()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject go in PlayerLoop.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                        if (box.enabled) boxes.Add(box);

            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (BoxCollider trigger in boxes)
            {
                if (!trigger.isTrigger) continue;
                foreach (BoxCollider other in boxes)
                {
                    if (other == trigger || other.gameObject == trigger.gameObject || (other.isTrigger && now.Contains((other, trigger)))) continue;
                    if (trigger.GetComponent<Rigidbody>() == null && other.GetComponent<Rigidbody>() == null) continue;
                    if (trigger.Overlaps(other)) now.Add((trigger, other));
                }
            }

            foreach (var pair in now)
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.gameObject.live && pair.Item2.gameObject.live) Send(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((BoxCollider trigger, BoxCollider other) pair, string message)
        {
            pair.trigger.gameObject.SendMessage(message, pair.other, SendMessageOptions.DontRequireReceiver);
            pair.other.gameObject.SendMessage(message, pair.trigger, SendMessageOptions.DontRequireReceiver);
        }
    }
}
