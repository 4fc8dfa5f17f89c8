// Stand-in for Unity's engine: GameObject (components, activation, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool prefab;
        bool active = true;

        internal GameObject() { Host.objects.Add(this); }

        /// <summary>A new object in the scene; `new GameObject(name, typeof(RectTransform))` gives it a RectTransform.</summary>
        public GameObject(string name, params Type[] components) : this()
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !prefab && !destroyed && (tr.par is null || tr.par.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            Host.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake and OnEnable run at once when the object is active. A Transform type replaces the transform.</summary>
        public Component AddComponent(Type componentType)
        {
            // Only the first type a RequireComponent names is added here, while Unity adds each of
            // the up to three types one can name; missing ones are added before the new component,
            // which then finds them in Awake.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            if (c is Transform t)
            {
                if (tr is null) components.Add(t);
                else { t.Take(tr); components[components.IndexOf(tr)] = t; tr.destroyed = true; }
                return tr = t;
            }
            components.Add(c);
            Host.components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour m) Host.Wake(m);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        /// <summary>Calls the named method (private too, with the value if it takes one) on each script of an active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour m) received |= Host.Call(m, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void Kill()
        {
            bool was = activeInHierarchy;
            destroyed = true;
            if (was) Host.Switch(this, false);
            foreach (var t in tr.children.ToArray()) t.go.Kill();
            foreach (var c in components.ToArray()) c.Kill();
            tr.par?.children.Remove(tr);
            Host.objects.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var g = new GameObject { name = name, active = active };
            map[this] = g;
            foreach (var c in components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                if (n is Transform t) g.tr = t; else Host.components.Add(n);
            }
            foreach (var child in tr.children)
            {
                var k = child.go.CloneTree(map);
                k.tr.par = g.tr;
                g.tr.children.Add(k.tr);
            }
            return g;
        }
    }
}
