// Stand-in for UnityEngine's Instantiate copy (internal Cloner): deep copy of a GameObject hierarchy, fields copied and re-pointed inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)srcGo == null) return original.CloneBare();

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var copy = CopyTree(srcGo, map, pairs);
            copy.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);

            copy.transform.position = srcGo.transform.position;
            copy.transform.rotation = srcGo.transform.rotation;

            var tree = new List<GameObject>();
            Walk(copy, tree);
            foreach (var g in tree) PlayerLoop.Register(g);
            if (copy.activeInHierarchy) Lifecycle.Activate(copy);
            return map[original];
        }

        static void Walk(GameObject g, List<GameObject> tree)
        {
            tree.Add(g);
            foreach (var c in g.transform.children) Walk(c.go, tree);
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, false, false);
            dst.activeSelfField = src.activeSelfField;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = dst;
                if (c is Behaviour b) ((Behaviour)d).enabledField = b.enabledField;
                dst.components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.go, map, pairs);
                cc.transform.parentField = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Every instance field except delegates is copied here, private ones included. Unity's
            // Instantiate copies only the fields its serializer handles (public or marked
            // SerializeField), so other fields of a Unity clone keep the values the constructor
            // gave them.
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) l.Add(Remap(item, map));
                    return l;
                // Dictionaries are copied here too, though Unity's serializer does not handle
                // them, so in a Unity clone such a field keeps its constructor value.
                case IDictionary dict when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>):
                    var d = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dict) d[Remap(e.Key, map)] = Remap(e.Value, map);
                    return d;
                default:
                    var type = value.GetType();
                    if (!type.IsClass || type == typeof(string) || !type.Attributes.HasFlag(TypeAttributes.Serializable) || value is Delegate) return value;
                    var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                    for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                        foreach (var f in t.GetFields(Flags)) f.SetValue(clone, Remap(f.GetValue(value), map));
                    return clone;
            }
        }
    }
}
