// Stands in for Unity's engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool assetRoot;
        Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            tr = (Transform)Attach(new Transform());
            Loop.objects.Add(this);
        }

        /// <summary>
        /// Any tag string is accepted here, unlike Unity, which throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
        internal bool IsAsset { get { return tr.root.gameObject.assetRoot; } }
        internal bool InScene { get { return !destroyed && !IsAsset; } }
        internal bool Running { get { return !destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Loop.Refresh(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m) Loop.AddBehaviour(m);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Loop.RefreshOne(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // A missing component may be added here when Engine.MadeOnLookup allows it, unlike
            // Unity, whose GetComponent returns null and adds nothing.
            return Engine.MadeOnLookup != null && Engine.MadeOnLookup(type) ? AddComponent(type) : null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(tr, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), inactive, list);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>Calls the method on every script of the object; logs an error if none has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && !c.destroyed && Loop.Send(m, methodName, value)) received = true;
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active scene object at that path, or a new one made along it (see Transform.Find).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            if (parts.Length == 1)
            {
                foreach (GameObject g in Loop.objects)
                    if (g.name == name && g.Running) return g;
                // When no running object has the name, this stub makes a new root object of that
                // name, unlike Unity, whose GameObject.Find returns null.
                return new GameObject(name);
            }
            Transform root = null;
            foreach (GameObject g in Loop.objects)
                if (g.transform.parent == null && g.name == parts[0] && g.InScene && (root == null || g.activeSelf && !root.gameObject.activeSelf)) root = g.transform;
            // A missing root is likewise created here, where Unity's GameObject.Find would return
            // null.
            if (root == null) root = new GameObject(parts[0]).transform;
            return root.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Loop.objects) if (g.tag == tag && g.Running) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Alive { get { return !destroyed && (object)go != null && !go.destroyed; } }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public string tag { get { return go.tag; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool live;
        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField == value) return; enabledField = value; Loop.RefreshOne(this); }
        }
        /// <summary>Called by the engine when the behaviour starts or stops running (active and enabled).</summary>
        internal virtual void Running(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly int seq = Loop.NextSeq();

        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Loop.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.AddInvoke(this, methodName, time, repeatRate); }
    }
}
