// Stand-in for UnityEngine's frame loop (static class PlayerLoop, driven by the host): live objects, frames, OnGUI passes, deferred destroys, invokes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each Step passes this fixed 1/30 s to Time.Advance, so game time does not follow the
        /// real clock as it does in Unity.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        class InvokeEntry { public MonoBehaviour mb; public string method; public double due; public bool cancelled; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        public static void Step()
        {
            Time.Advance(FrameTime);
            WWW.WaitPending();
            for (int pass = 0; pass < 10 && RunStarts(); pass++) { }
            TriggerContacts.Step();
            // No FixedUpdate pass exists in this loop, so FixedUpdate methods are never called,
            // unlike Unity.
            foreach (var mb in Behaviours()) if (Runs(mb)) Lifecycle.Call(mb, "Update");
            RunInvokes();
            Coroutines.Resume(false);
            foreach (var mb in Behaviours()) if (Runs(mb)) Lifecycle.Call(mb, "LateUpdate");
            GUI.BeginPass();
            // OnGUI is called once per Step here, whereas Unity calls it at least twice a frame,
            // for layout and repaint events.
            foreach (var mb in Behaviours()) if (Runs(mb)) Lifecycle.Call(mb, "OnGUI");
            Coroutines.Resume(true);
            // Deferred destroys run only after OnGUI and the end-of-frame coroutines, whereas
            // Unity finishes them before rendering.
            RunDestroys();
            SceneManagement.SceneManager.ProcessPending();
            objects.RemoveAll(g => !g.live);
            Input.EndFrame();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        internal static void Register(GameObject go) { go.live = true; objects.Add(go); }

        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var g in objects) if (g.live && !g.destroyed) list.Add(g);
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects)
                if (g.live && !g.destroyed)
                    foreach (var c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb) { return mb.started && !mb.destroyed && mb.isActiveAndEnabled; }

        static bool RunStarts()
        {
            bool any = false;
            foreach (var mb in Behaviours())
            {
                if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = any = true;
                if (Lifecycle.Call(mb, "Start") is System.Collections.IEnumerator routine && !mb.destroyed && mb.isActiveAndEnabled)
                    mb.StartCoroutine(routine);
            }
            return any;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroys.Add((obj, delay > 0f ? Time.timeAsDouble + delay : double.NegativeInfinity));
        }

        static void RunDestroys()
        {
            var due = pendingDestroys.FindAll(p => p.due <= Time.timeAsDouble);
            pendingDestroys.RemoveAll(p => p.due <= Time.timeAsDouble);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.isAsset) { Debug.LogError("Destroying assets is not permitted: " + go.name); return; }
                var tree = new List<GameObject>();
                Collect(go, tree);
                // As in Unity, every OnDestroy of the tree runs while the others are still alive (a child may look up its panel).
                var torn = new List<MonoBehaviour>();
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) { Teardown(mb, false); torn.Add(mb); }
                foreach (var mb in torn) mb.destroyed = true;
                if ((object)go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                go.transform.parentField = null;
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    g.live = false;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of " + comp.name); return; }
                if ((object)comp.go != null && comp.go.isAsset) { Debug.LogError("Destroying assets is not permitted: " + comp.name); return; }
                if (comp is MonoBehaviour mb) Teardown(mb);
                comp.go?.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (var child in go.transform.children.ToArray()) Collect(child.go, tree);
        }

        static void Teardown(MonoBehaviour mb, bool mark = true)
        {
            if (mb.destroyed) return;
            Lifecycle.Disable(mb);
            CancelInvokes(mb);
            if (mb.awoken) Lifecycle.Call(mb, "OnDestroy");
            if (mark) mb.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time.timeAsDouble + time });
        }

        static void CancelInvokes(MonoBehaviour mb)
        {
            foreach (var e in invokes)
                if (ReferenceEquals(e.mb, mb)) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled || e.due > Time.timeAsDouble) continue;
                if (e.mb.destroyed) { e.cancelled = true; continue; }
                e.cancelled = true;
                Lifecycle.Call(e.mb, e.method);
            }
            invokes.RemoveAll(e => e.cancelled);
        }
    }
}
