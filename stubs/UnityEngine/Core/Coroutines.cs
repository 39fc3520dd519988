// Stand-in for UnityEngine's yield types (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation) and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, Until }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int yieldFrame, endOfFramePhase;
        internal float until;
        internal Func<bool> condition;
        internal Coroutine waitingOn, nested;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is offered here, and it is set internally; Unity's AsyncOperation also has
        /// progress, allowSceneActivation, priority and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static int endOfFramePhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.go.live || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Finish(co); return; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.condition = null;
            co.waitingOn = null;
            co.wait = Coroutine.Wait.NextFrame;
            switch (y)
            {
                case WaitForSeconds w:
                    co.wait = Coroutine.Wait.Seconds;
                    co.until = Time.time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.wait = Coroutine.Wait.EndOfFrame;
                    co.endOfFramePhase = endOfFramePhase;
                    break;
                case Coroutine c:
                    if (!c.done) { co.wait = Coroutine.Wait.Until; co.waitingOn = c; }
                    break;
                case IEnumerator e:
                    var child = new Coroutine { owner = co.owner, routine = e };
                    co.nested = child;
                    running.Add(child);
                    Advance(child);
                    if (!child.done) { co.wait = Coroutine.Wait.Until; co.waitingOn = child; }
                    break;
                case WWW www:
                    co.wait = Coroutine.Wait.Until;
                    co.condition = () => www.isDone;
                    break;
                case AsyncOperation op:
                    co.wait = Coroutine.Wait.Until;
                    co.condition = () => op.isDone;
                    break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (var w in running.ToArray())
                if (!w.done && w.wait == Coroutine.Wait.Until && ReferenceEquals(w.waitingOn, co))
                {
                    w.wait = Coroutine.Wait.Running;
                    Advance(w);
                }
        }

        internal static void Resume(bool endOfFrame)
        {
            if (endOfFrame) endOfFramePhase++;
            foreach (var co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Kill(co); continue; }
                bool ready;
                if (endOfFrame) ready = co.wait == Coroutine.Wait.EndOfFrame && co.endOfFramePhase < endOfFramePhase;
                else if (co.wait == Coroutine.Wait.NextFrame) ready = Time.frameCount > co.yieldFrame;
                else if (co.wait == Coroutine.Wait.Seconds) ready = Time.frameCount > co.yieldFrame && Time.time >= co.until;
                else if (co.wait == Coroutine.Wait.Until) ready = co.waitingOn != null ? co.waitingOn.done : co.condition();
                else ready = false;
                if (ready) { co.wait = Coroutine.Wait.Running; Advance(co); }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in running.ToArray())
                if (!co.done && ReferenceEquals(co.owner, owner) && match(co)) Kill(co);
        }

        static void Kill(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            if (co.nested != null && !co.nested.done) Kill(co.nested);
        }
    }
}
