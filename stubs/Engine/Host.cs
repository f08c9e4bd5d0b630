// Stand-in for the Unity engine: the part the engine itself plays. The start program (the host) loads
// the scene, runs frames and gives input through it; plug-in stand-ins answer on a later frame with Later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<GameObject> created = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static int holdDepth;
        static List<Action> later = new List<Action>();
        static readonly object laterLock = new object();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the scene with the life cycle held back, then wakes it as a scene load does.</summary>
        public static void LoadScene(Action build)
        {
            Hold(build);
        }

        internal static void Hold(Action build)
        {
            holdDepth++;
            try
            {
                build();
            }
            finally
            {
                holdDepth--;
            }
            if (holdDepth > 0)
                return;
            var woken = created.ToArray();
            created.Clear();
            foreach (var go in woken)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b)
                        Refresh(b);
        }

        /// <summary>A prefab that Resources.Load(path) returns and Instantiate builds from the recipe.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> recipe)
        {
            var prefab = GameObject.Prefab(System.IO.Path.GetFileName(path), recipe);
            prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Runs the action on the next frame; safe to call from any thread.</summary>
        public static void Later(Action action)
        {
            lock (laterLock)
                later.Add(action);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime)
                Frame();
        }

        /// <summary>Start, Update, coroutines, invokes, later actions, animators, OnGUI, then pending destroys.</summary>
        public static void Frame()
        {
            // Each frame sends only Start, Update and OnGUI; FixedUpdate, LateUpdate and Unity's
            // other per-frame messages are never sent here.
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (var b in behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started)
                    Send(b, "Update");
            foreach (var c in coroutines.ToArray())
                c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.ToArray())
            {
                if (i.time <= Time.time && invokes.Remove(i) && !i.owner.m_destroyed)
                    Send(i.owner, i.method);
            }
            List<Action> actions;
            lock (laterLock)
            {
                actions = later;
                later = new List<Action>();
            }
            foreach (var action in actions)
                action();
            foreach (var a in animators.ToArray())
                a.Advance();
            // OnGUI gets one call per frame here, while Unity may call it several times a frame,
            // once per GUI event.
            foreach (var b in behaviours.ToArray())
                if (b.live)
                    Send(b, "OnGUI");
            DestroyPending();
            Input.EndFrame();
        }

        public static void KeyDown(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>A touch on the object's collider: press, a frame, release.</summary>
        public static bool Tap(GameObject go)
        {
            // No ray is cast, so the object gets the touch even when another collider is in front
            // of it, unlike Unity, where OnMouseDown goes to the nearest collider under the
            // pointer.
            if (!Hit(go))
                return false;
            Input.touch = Camera.main.WorldToScreenPoint(go.transform.position);
            SendMouse(go, "OnMouseDown");
            Frame();
            Release(go);
            return true;
        }

        /// <summary>Presses the object, moves the touch in steps onto the other one's screen point, releases.</summary>
        public static bool Drag(GameObject go, GameObject onto)
        {
            if (!Hit(go))
                return false;
            Vector2 from = Camera.main.WorldToScreenPoint(go.transform.position);
            Vector2 to = Camera.main.WorldToScreenPoint(onto.transform.position);
            Input.touch = from;
            SendMouse(go, "OnMouseDown");
            const int steps = 12;
            for (int i = 1; i <= steps; i++)
            {
                Frame();
                Input.touch = Vector2.Lerp(from, to, (float)i / steps);
                SendMouse(go, "OnMouseDrag");
            }
            Frame();
            Release(go);
            return true;
        }

        static bool Hit(GameObject go)
        {
            var collider = go ? go.GetComponent<Collider>() : null;
            return collider != null && collider.enabled && go.activeInHierarchy;
        }

        static void Release(GameObject go)
        {
            SendMouse(go, "OnMouseUp");
            var box = go.GetComponent<Collider>() as BoxCollider;
            Vector3 offset = Camera.main.ScreenToWorldPoint(Input.touch.Value) - go.transform.position;
            Input.touch = null;
            // Only a BoxCollider is measured, by its size times the object's own localScale with
            // rotation and parent scale left out, and any other collider counts the release as
            // over it; Unity sends OnMouseUpAsButton only when the pointer is released over the
            // collider it pressed.
            bool over = box == null || (Mathf.Abs(offset.x) <= box.size.x * go.transform.localScale.x / 2
                && Mathf.Abs(offset.y) <= box.size.y * go.transform.localScale.y / 2);
            if (over && Hit(go))
                SendMouse(go, "OnMouseUpAsButton");
        }

        static void SendMouse(GameObject go, string message)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.live)
                    Send(b, message);
        }

        /// <summary>A click on a UI object that is on screen: its IPointerClickHandlers, an interactable Button among them.</summary>
        public static bool Click(GameObject go)
        {
            if (!Clickable(go))
                return false;
            // Handlers run only on this object itself, with no raycast; Unity's event system sends
            // the click to the nearest object up the parent chain that has a handler, so a click
            // on a child of a Button reaches the Button there but not here.
            foreach (var c in go.components.ToArray())
            {
                if (c is IPointerClickHandler handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try
                    {
                        handler.OnPointerClick(new PointerEventData());
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return true;
        }

        /// <summary>On screen: active, and under no canvas group that lets clicks through.</summary>
        public static bool Clickable(GameObject go)
        {
            if (!go || !go.activeInHierarchy)
                return false;
            // Every ancestor's group is checked, whereas Unity stops at a group that sets
            // ignoreParentGroups, which this stub's CanvasGroup lacks.
            for (var t = go.transform; (object)t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }

        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live)
                    Send(b, "OnApplicationPause", paused);
        }

        /// <summary>
        /// Only OnApplicationQuit is sent; unlike a real quit, nothing is disabled or destroyed
        /// afterwards, so no OnDisable or OnDestroy follows.
        /// </summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (b.live)
                    Send(b, "OnApplicationQuit");
        }

        /// <summary>Brings a script's life cycle in line with its object: Awake once active, then OnEnable or OnDisable.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (holdDepth > 0 || b.m_destroyed)
                return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool shouldLive = b.awoken && b.isActiveAndEnabled && !b.m_destroyed;
            if (shouldLive && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (!active)
                        b.StopAllCoroutines();
                    Refresh(b);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                    HierarchyChanged(child, active);
            }
        }

        static void DestroyPending()
        {
            var pending = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var obj in pending)
            {
                if (obj.m_destroyed)
                    continue;
                if (obj is GameObject go)
                    DestroyObject(go);
                else if (obj is Component c)
                    DestroyComponent(c);
            }
        }

        static void DestroyObject(GameObject go)
        {
            for (int i = go.transform.childCount - 1; i >= 0; i--)
                DestroyObject(go.transform.GetChild(i).gameObject);
            foreach (var c in go.components.ToArray())
                DestroyComponent(c);
            go.transform.SetParent(null);
            go.m_destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == b);
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                    Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            if (c is Animator a)
                animators.Remove(a);
            c.m_destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        /// <summary>Calls the script's method of that name, private ones included, as Unity finds its messages.</summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = Find(b.GetType(), message, args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters == 1 ? new[] { typeof(bool) } : Type.EmptyTypes, null);
                if (found != null)
                    break;
            }
            methods[(type, name)] = found;
            return found;
        }
    }
}
