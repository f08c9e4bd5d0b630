// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour, with the
// life cycle Unity runs (Awake, OnEnable, Start, OnDisable, OnDestroy) driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public string name
        {
            get { var c = this as Component; return c != null && (object)c.gameObject != null ? c.gameObject.name : m_name; }
            set { var c = this as Component; if (c != null && (object)c.gameObject != null) c.gameObject.name = value; else m_name = value; }
        }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj))
                Host.pendingDestroy.Add(obj);
        }

        /// <summary>Builds a fresh copy of a prefab from its recipe.</summary>
        public static Object Instantiate(Object original)
        {
            // Unity's Instantiate copies any live object, including its components and children.
            // This stub only rebuilds GameObjects made by GameObject.Prefab by running their
            // recipe, and it throws NotSupportedException for anything else, such as scene objects
            // or components.
            var prefab = original as GameObject;
            if (!Alive(prefab) || prefab.recipe == null)
                throw new NotSupportedException("The stand-in instantiates prefabs only: " + original);
            GameObject copy = null;
            Host.Hold(() => copy = prefab.recipe());
            copy.name = prefab.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.SetParent(parent, false);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var c in go.components)
                    if (c is T found)
                        return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> recipe;
        bool m_active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            if (Host.holdDepth > 0)
                Host.created.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = (Transform)AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        GameObject(string name, Func<GameObject> recipe)
        {
            this.name = name;
            this.recipe = recipe;
            m_active = false;
        }

        internal static GameObject Prefab(string name, Func<GameObject> recipe)
        {
            return new GameObject(name, recipe);
        }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_active || m_destroyed || recipe != null)
                    return false;
                var parent = transform.parent;
                return (object)parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == m_active)
                return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy)
                Host.HierarchyChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            var b = c as MonoBehaviour;
            if (b != null)
            {
                Host.behaviours.Add(b);
                Host.Refresh(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (this is MonoBehaviour b)
                    Host.Refresh(b);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.coroutines)
                if (c.owner == this)
                    c.done = true;
        }

        /// <summary>Calls the method with that name after the delay, as Unity does.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, time = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }
}
