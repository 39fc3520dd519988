// Stand-in for UnityEngine's Resources: views read from JSON files under a "Resources" folder, built once as prefabs.
// View file format: Resources/<path>.json, one object (the view root), each object being
//   {"name": "X", "active": true, "components": [ {"type": "UILabel", "fields": { ... }} ], "children": [ {...}, ... ]}
// "name" defaults to the file name for the root, "active" to true; "components" and "children" may be left out.
// "type" is a simple or full type name looked up over the loaded assemblies; "Transform" is the object's own transform.
// "fields" sets fields (any access, inherited) or else settable properties: plain values are converted with Newtonsoft to the
// member's type (Vector3 as {"x":1,"y":2,"z":3}, enums by name or number), arrays/lists element by element, and
// {"ref": "Child/Sub"} is the object at that path under the view root ("" = the root itself), giving its GameObject,
// its Transform or its component of the member's (element) type; an object for a class member is built field by field. The Resources folder is GAME_RESOURCES_PATH, else the
// nearest "Resources" folder found walking up from the current directory, then from AppContext.BaseDirectory.
// Another asset type (no file) is a blank instance named after the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static string Root()
        {
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }
            return null;
        }

        static string ViewFile(string path)
        {
            string root = Root();
            if (root == null) return null;
            string file = Path.GetFullPath(Path.Combine(root, path + ".json"));
            return File.Exists(file) ? file : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string viewFile = ViewFile(path);
                if (viewFile != null)
                {
                    if (!cache.TryGetValue(viewFile, out var view)) cache[viewFile] = view = BuildView(viewFile, path);
                    var go = (GameObject)view;
                    return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
                }
                return null;
            }
            if (!typeof(Object).IsAssignableFrom(type)) return null;
            string key = type.FullName + "|" + path;
            if (!cache.TryGetValue(key, out var blank))
            {
                try { blank = (Object)Activator.CreateInstance(type, true); }
                catch (Exception) { blank = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                blank.name = Path.GetFileName(path);
                cache[key] = blank;
            }
            return blank;
        }

        static GameObject BuildView(string file, string path)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            var members = new List<(Component comp, JObject fields)>();
            GameObject root;
            GameObject.creatingAssets = true;
            try { root = BuildObject(json, Path.GetFileName(path), members); }
            finally { GameObject.creatingAssets = false; }
            foreach (var (comp, fields) in members)
                foreach (var prop in fields.Properties())
                {
                    try { SetMember(comp, prop.Name, prop.Value, root); }
                    catch (Exception e) { Debug.LogWarning("Resources: " + path + ": " + comp.GetType().Name + "." + prop.Name + ": " + e.Message); }
                }
            return root;
        }

        static GameObject BuildObject(JObject json, string defaultName, List<(Component, JObject)> members)
        {
            var go = new GameObject((string)json["name"] ?? defaultName);
            if (json["active"] != null) go.activeSelfField = (bool)json["active"];
            if (json["components"] is JArray comps)
                foreach (JObject c in comps)
                {
                    string typeName = (string)c["type"];
                    var type = FindType(typeName);
                    if (type == null) { Debug.LogWarning("Resources: unknown component type " + typeName); continue; }
                    var comp = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    if (c["fields"] is JObject f) members.Add((comp, f));
                }
            if (json["children"] is JArray kids)
                foreach (JObject k in kids) BuildObject(k, "GameObject", members).transform.SetParent(go.transform, false);
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            Type byName = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (var t in all)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.FullName == name) return types[name] = t;
                    if (t.Name == name && byName == null) byName = t;
                }
            }
            return types[name] = byName;
        }

        static void SetMember(Component comp, string member, JToken value, GameObject root)
        {
            for (var t = comp.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                var f = t.GetField(member, Flags);
                if (f != null) { f.SetValue(comp, Convert(value, f.FieldType, root)); return; }
                var p = t.GetProperty(member, Flags);
                if (p != null && p.CanWrite) { p.SetValue(comp, Convert(value, p.PropertyType, root)); return; }
            }
            if (member == "enabled" && comp is Behaviour b) { b.enabledField = (bool)value; return; }
            Debug.LogWarning("Resources: " + comp.GetType().Name + " has no field " + member);
        }

        static object Convert(JToken value, Type type, GameObject root)
        {
            if (value is JObject o && o.Count == 1 && o["ref"] != null) return Ref((string)o["ref"], type, root);
            if (value is JArray arr)
            {
                Type elem = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (elem != null)
                {
                    var items = Array.CreateInstance(elem, arr.Count);
                    for (int i = 0; i < arr.Count; i++) items.SetValue(Convert(arr[i], elem, root), i);
                    if (type.IsArray) return items;
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(item);
                    return list;
                }
            }
            if (value is JObject fields && type.IsClass && type != typeof(string))
            {
                // A serialized class (e.g. an EventDelegate with its target): built field by field, so fields may be refs.
                object made = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var field in fields.Properties()) type.GetField(field.Name, Flags).SetValue(made, Convert(field.Value, type.GetField(field.Name, Flags).FieldType, root));
                return made;
            }
            return value.ToObject(type);
        }

        static object Ref(string path, Type type, GameObject root)
        {
            var t = path == "" ? root.transform : root.transform.Find(path);
            if ((object)t == null) { Debug.LogWarning("Resources: no object at " + path + " under " + root.name); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            if (type == typeof(Transform)) return t;
            var c = t.gameObject.GetComponent(type);
            if (c == null) Debug.LogWarning("Resources: no " + type.Name + " at " + path + " under " + root.name);
            return c;
        }
    }
}
