// Stands in for Unity's engine: the base Object with Unity's null rule, Instantiate and Destroy, and attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>False once destroyed; a component also needs a GameObject that holds it.</summary>
        internal virtual bool Alive { get { return !destroyed; } }

        static bool IsNull(Object o) { return (object)o == null || !o.Alive; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !Alive; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys at the end of the frame (after the given scaled seconds).</summary>
        public static void Destroy(Object obj, float t) { if ((object)obj != null) Loop.DestroyLater(obj, t); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Copies the object (or the component's object) with its children, components and their
        /// fields into the scene at root level, at the original's world position and rotation.
        /// References inside the copied tree point at the copies. The copy is named "name(Clone)".</summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be copied here, unlike Unity, whose Instantiate
            // also clones other objects such as ScriptableObjects.
            if (go == null) throw new ArgumentException("Only GameObjects and components are instantiated here.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = go.transform.position;
            t.localRotation = go.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CloneFields(c, (Object)pair.Value, map);
            Loop.Refresh(copy);
            return map[original];
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(go.name) { tag = go.tag, layer = go.layer };
            c.activeSelfField = go.activeSelf;
            map[go] = c;
            Transform s = go.transform, t = c.transform;
            map[s] = t;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            foreach (Component comp in go.components)
                if (!(comp is Transform)) map[comp] = c.Attach((Component)Activator.CreateInstance(comp.GetType(), true));
            for (int i = 0; i < s.childCount; i++) CopyTree(s.GetChild(i).gameObject, map).transform.SetParentRaw(t);
            return c;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static void CloneFields(Component from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            if (!fieldCache.TryGetValue(from.GetType(), out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type ty = from.GetType(); ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(Object); ty = ty.BaseType)
                    list.AddRange(ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fieldCache[from.GetType()] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(from);
                if (v is Object o && map.TryGetValue(o, out Object m)) v = m;
                f.SetValue(to, v);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
