// Stand-in for Unity's engine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken, started;

        /// <summary>Runs the routine at once up to its first yield; on an inactive object it logs an error and starts nothing.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Host.routines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.routines.ToArray())
                if (ReferenceEquals(c.owner, this)) { c.done = true; Host.routines.Remove(c); }
        }

        /// <summary>Calls the named method (private too) once `time` seconds of scaled time have passed.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time, Time.frameCount));

        public static void print(object message) => Debug.Log(message);

        internal override void Kill()
        {
            if (awoken && go.activeInHierarchy) Host.Call(this, "OnDisable");
            StopAllCoroutines();
            if (awoken) Host.Call(this, "OnDestroy");
            base.Kill();
        }
    }

    /// <summary>Waits scaled time; 0 or less waits one frame.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal int frame;
        internal float until;
    }
}
