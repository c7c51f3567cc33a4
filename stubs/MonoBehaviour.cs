// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, YieldInstruction, WaitForSeconds, CustomYieldInstruction).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            c.Step();
            if (!c.done) Driver.coroutines.Add(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(this, null));

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.host == this) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Driver.coroutines) if (c.host == this && c.root == routine) c.done = true;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Driver.coroutines) if (c.host == this && c.root.GetType().Name.Contains("<" + methodName + ">")) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Driver.coroutines) if (c.host == this) c.done = true;
        }

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));
        public void CancelInvoke() => StopCoroutine("InvokeLater");
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Driver.Send(this, methodName, null);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// A yielded CustomYieldInstruction holds its coroutine while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour host;
        internal readonly IEnumerator root;
        readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        object waitingOn;
        float resumeAt;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour host, IEnumerator routine)
        {
            this.host = host;
            root = routine;
            stack.Add(routine);
        }

        internal bool Ready()
        {
            if (done || steppedFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                case Coroutine other: return other.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack[stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Add(nested); continue; }
                waitingOn = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
