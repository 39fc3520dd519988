// Stand-in for UnityEngine's message dispatch (internal Lifecycle): reflection-found messages, Awake/OnEnable/OnDisable on activation changes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            foreach (var m in Methods(mb.GetType(), name))
                if (m.GetParameters().Length == 0) return Run(mb, m, null);
            return null;
        }

        static MethodInfo Pick(MonoBehaviour mb, string name, object value, out object[] args)
        {
            args = null;
            MethodInfo none = null;
            foreach (var m in Methods(mb.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0 && none == null) none = m;
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    args = new[] { value };
                    return m;
                }
            }
            return none;
        }

        internal static bool CallWithArg(MonoBehaviour mb, string name, object value)
        {
            var m = Pick(mb, name, value, out var args);
            if (m == null) return false;
            Run(mb, m, args);
            return true;
        }

        internal static object CallForResult(MonoBehaviour mb, string name, object value)
        {
            var m = Pick(mb, name, value, out var args);
            return m == null ? null : Run(mb, m, args);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledField && !mb.onEnableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (mb.go.live && mb.go.activeInHierarchy) AwakeAndEnable(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if ((object)mb.go == null || !mb.go.live || !mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb.enabledField && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabledField && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed) return;
                if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.go.live && child.go.activeSelfField && go.activeInHierarchy) Activate(child.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeSelfField) Deactivate(child.go);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            Coroutines.Stop(mb, c => true);
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }
    }
}
