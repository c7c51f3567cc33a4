// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, WaitForSeconds; a WWW is waited on until done).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Only the IEnumerator form is offered here; Unity also starts coroutines by method name.
        /// </summary>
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

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.host == this) routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Driver.coroutines) if (c.host == this) c.done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour host;
        readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        float resumeAt;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour host, IEnumerator routine)
        {
            this.host = host;
            this.routine = routine;
        }

        /// Not twice in one frame; after the wait it yielded (seconds, another coroutine, a WWW; null waits a frame).
        internal bool Ready()
        {
            if (steppedFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                case Coroutine other: return other.done;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            try { done = !routine.MoveNext(); }
            catch (System.Exception e) { Debug.LogException(e); done = true; }
            if (done) return;
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }
}
