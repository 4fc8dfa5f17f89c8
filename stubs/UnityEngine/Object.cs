// Stand-in for Unity's engine: Object (Unity null, Destroy, Instantiate), ScriptableObject and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>A destroyed object reads as null, as in Unity.</summary>
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj && !Host.pending.Contains(obj)) Host.pending.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.Kill();
        }

        internal virtual void Kill() => destroyed = true;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>
        /// Copies a GameObject tree (or a component's tree, returning the copy's component). Serialized fields are
        /// copied: references into the copied tree point at the copies, [Serializable] classes, arrays and lists are
        /// copied by value, other objects are shared; fields Unity would not serialize keep their initial values.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? (original as Component)?.gameObject;
            var clone = root.CloneTree(map);
            foreach (var pair in map)
                if (pair.Key is Component) Copy(pair.Key, pair.Value, map);
            clone.name = root.name + "(Clone)";
            if (clone.activeInHierarchy) Host.Switch(clone, true);
            return map[original];
        }

        static void Copy(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(target, Remap(f.GetValue(source), map));
        }

        static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray ? Serializable(t.GetElementType())
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Serializable(t.GetGenericArguments()[0])
                : t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: case string: case ValueType: return value;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                default:
                    var plain = Activator.CreateInstance(value.GetType(), true);
                    Copy(value, plain, map);
                    return plain;
            }
        }
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
