// Stand-in for Unity's engine: Component.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        /// <summary>The engine's own work each frame (after Update) while the component is active.</summary>
        internal virtual void EngineUpdate() { }

        internal override void Kill()
        {
            destroyed = true;
            go.components.Remove(this);
            Host.components.Remove(this);
        }
    }
}
