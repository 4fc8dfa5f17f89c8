// Stand-in for Unity's engine: the player loop and the scene, driven by the host (the example and the tests).
//
// Host API (only the host calls it):
//   Frame(dt)              one frame (1/60 s unless dt is given): Start (components not started yet, in the order added), FixedUpdate, Update, the
//                          engine's own updates (AudioSource time, ScrollRect inertia), due Invoke calls, coroutines, then
//                          the frame's Destroy calls (a Destroy between frames happens at the end of the next one).
//   RunFor(s, dt)          frames of dt (1/60 s) for s seconds.
//   Reset()                destroys every object (OnDisable/OnDestroy run); resets time, input, PlayerPrefs,
//                          Resources, Application, Random's seed, Debug.logs, SceneRequest.
//   Prefab(name)           a GameObject outside the scene (inactive in hierarchy: no Awake, no Update) to build a prefab
//                          on; parent children to it before adding their components. Instantiate makes live copies.
//   ClearScene()           a scene change: destroys the root objects but prefabs; empties SceneRequest.
//   SceneRequest           the scene last asked for through SceneManager.LoadScene.
//   PressKey(key)          Input.GetKeyDown(key) is true during the next frame. SetTouches(p...): the touches until set again.
//   Drag(go, from, delta, frames)  OnBeginDrag, an OnDrag a frame (moving delta/frames), OnEndDrag, each to every drag
//                          handler on go, as Unity's event system does.
// Elsewhere: Input.mousePosition, Application.platform (set);
//   Application.openedUrls, Debug.logs (every printed line) (read); Resources.Register(path, obj); Random.InitState(seed);
//   Animator.states (the controller's state names, set) and currentState; AudioClip.Create + SetData;
//   AudioSource.lastOneShot.
// AddComponent runs Awake and OnEnable at once on an active object. To fill fields before Awake, as a scene file does,
// build the object inactive (SetActive(false)), add and fill its components, then SetActive(true).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        internal static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string SceneRequest { get; internal set; }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();

            var all = components.ToArray();
            foreach (var c in all)
                if (c is MonoBehaviour m && !m.started && Live(m)) { m.started = true; Call(m, "Start"); }
            foreach (var c in all)
                if (c is MonoBehaviour m && m.started && Live(m)) Call(m, "FixedUpdate");
            foreach (var c in all)
                if (c is MonoBehaviour m && m.started && Live(m)) Call(m, "Update");
            foreach (var c in components.ToArray())
                if (!c.destroyed && c.go.activeInHierarchy) c.EngineUpdate();
            foreach (var i in invokes.ToArray())
                if (!i.owner) invokes.Remove(i);
                else if (Time.frameCount > i.frame && Time.time >= i.at) { invokes.Remove(i); Call(i.owner, i.method); }
            foreach (var c in routines.ToArray())
                if (!c.done && Time.frameCount > c.frame && (c.wait is Coroutine o ? o.done : c.wait is WWW w ? w.Finish() : Time.time >= c.until)) Step(c);
            while (pending.Count > 0)
            {
                var o = pending[0];
                pending.RemoveAt(0);
                if (o) o.Kill();
            }
        }

        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            for (int n = (int)Math.Round(seconds / deltaTime); n > 0; n--) Frame(deltaTime);
        }

        public static void PressKey(KeyCode key) => Input.next.Add(key);

        public static void SetTouches(params Vector2[] positions) => Input.touches = positions;

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void ClearScene()
        {
            foreach (var g in objects.ToArray())
                if (g.tr.par is null && !g.prefab) Object.DestroyImmediate(g);
            SceneRequest = null;
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (g.tr.par is null) Object.DestroyImmediate(g);
            objects.Clear(); components.Clear(); routines.Clear(); invokes.Clear(); pending.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.down.Clear(); Input.next.Clear();
            Input.touches = new Vector2[0];
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.values.Clear();
            Resources.registry.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.openedUrls.Clear();
            Random.InitState(Environment.TickCount);
            Debug.logs.Clear();
            SceneRequest = null;
        }

        public static void Drag(GameObject target, Vector2 from, Vector2 delta, int frames)
        {
            var e = new PointerEventData { position = from };
            foreach (var h in target.components.OfType<IBeginDragHandler>().ToArray()) h.OnBeginDrag(e);
            for (int i = 0; i < frames; i++)
            {
                e.position += delta / frames;
                foreach (var h in target.components.OfType<IDragHandler>().ToArray()) h.OnDrag(e);
                Frame();
            }
            foreach (var h in target.components.OfType<IEndDragHandler>().ToArray()) h.OnEndDrag(e);
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.awoken && m.go.activeInHierarchy;

        /// <summary>
        /// Calls a message method: looked up on the script's own class first, then its bases, private ones included.
        /// An exception is logged as an error, as Unity does; a returned IEnumerator runs as a coroutine.
        /// </summary>
        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            var type = m.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return false;
            try
            {
                if (method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        /// <summary>Awake once, then OnEnable.</summary>
        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (!m.destroyed) Call(m, "OnEnable");
        }

        /// <summary>After a change that may have turned g's activeInHierarchy (was: before it).</summary>
        internal static void Changed(GameObject g, bool was)
        {
            if (was != g.activeInHierarchy) Switch(g, !was);
        }

        /// <summary>Turns on or off g and the children that are active themselves: Awake/OnEnable, or OnDisable and no coroutines.</summary>
        internal static void Switch(GameObject g, bool on)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    if (on) Wake(m);
                    else
                    {
                        if (m.awoken) Call(m, "OnDisable");
                        m.StopAllCoroutines();
                    }
                }
            foreach (var t in g.tr.children.ToArray())
                if (t.go.activeSelf) Switch(t.go, on);
        }

        /// <summary>Runs a coroutine to its next yield and notes what it waits for; one that ends resumes those waiting on it.</summary>
        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                foreach (var w in routines.ToArray())
                    if (!w.done && w.wait == c) Step(w);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            c.until = Time.time + (c.wait is WaitForSeconds s ? s.seconds : 0);
        }
    }
}
