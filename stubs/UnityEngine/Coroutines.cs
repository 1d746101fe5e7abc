// Stand-in for the Unity engine (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float engSeconds;
        public WaitForSeconds(float seconds) { engSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour engOwner;
        internal IEnumerator engRoot;
        internal bool engDone;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        bool endOfFrame;
        int readyFrame;
        double until;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { engOwner = owner; engRoot = routine; stack.Push(routine); }

        internal bool Ready(bool eof)
        {
            if (eof) return endOfFrame && Time.frameCount >= readyFrame;
            if (endOfFrame || Time.frameCount < readyFrame) return false;
            return waitFor != null ? waitFor.engDone : Time.engTime + 1e-4 >= until;
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested to completion first.
        internal void Step()
        {
            while (!engDone)
            {
                if (stack.Count == 0) { engDone = true; return; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); engDone = true; return; }
                if (engDone) return;
                if (!more) { stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y as Coroutine;
                until = y is WaitForSeconds w ? Time.engTime + w.engSeconds : 0;
                endOfFrame = y is WaitForEndOfFrame;
                readyFrame = endOfFrame && Host.s_Phase == 1 ? Time.frameCount : Time.frameCount + 1;
                return;
            }
        }
    }
}
