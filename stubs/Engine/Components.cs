// Stand-in for the Unity engine: Transform, Camera, Animator and the plain holders the game's scripts
// keep (colliders, renderers, materials, sounds, sprites, canvas groups). Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position and rotation are kept in world space: moving a parent does not move its children.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// worldPositionStays is ignored; Unity with false would keep the local position and move
        /// the object.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            if ((object)m_parent != null)
                m_parent.children.Remove(this);
            m_parent = parent;
            if ((object)parent != null)
                parent.children.Add(this);
            if (was != gameObject.activeInHierarchy)
                Host.HierarchyChanged(gameObject, !was);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 100f;
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            // The tag is not looked at, unlike Unity, which returns only a camera tagged
            // MainCamera.
            get
            {
                foreach (var go in Host.objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Always the full screen width, whereas Unity gives the width of the camera's own
        /// viewport.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>Orthographic: screen x and y map straight onto world x and y; z is the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f, position.z - eye.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing, where Unity would play the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Ignores rect and pivot and keeps only the texture, where Unity cuts the sprite from that
        /// rect with that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == shortNameHash;
        }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Plays no animation. Each trigger moves it, on the next frame, into a state named after the trigger:
    /// the state machine behaviours the host attached get OnStateExit for the old state, then OnStateEnter.
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<(int id, int frame)> triggers = new List<(int, int)>();
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        int state;

        public Animator()
        {
            Host.animators.Add(this);
        }

        public static int StringToHash(string name)
        {
            if (!hashes.TryGetValue(name, out int hash))
            {
                hash = 17;
                foreach (char ch in name)
                    hash = hash * 31 + ch;
                hashes[name] = hash;
            }
            return hash;
        }

        /// <summary>
        /// Each call queues a separate transition, so two calls fire twice; a Unity trigger is one
        /// flag, set until a transition uses it.
        /// </summary>
        public void SetTrigger(int id) { triggers.Add((id, Time.frameCount)); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// Bools and integers are stored but never read, so they move no state here; in Unity,
        /// transition conditions read them.
        /// </summary>
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = state };
        }

        internal void Advance()
        {
            if (!isActiveAndEnabled)
                return;
            var fired = triggers.FindAll(t => t.frame < Time.frameCount);
            triggers.RemoveAll(t => t.frame < Time.frameCount);
            foreach (var (trigger, _) in fired)
            {
                foreach (var b in behaviours.ToArray())
                    b.OnStateExit(this, new AnimatorStateInfo { shortNameHash = state }, 0);
                state = trigger;
                foreach (var b in behaviours.ToArray())
                    b.OnStateEnter(this, new AnimatorStateInfo { shortNameHash = state }, 0);
            }
        }
    }
}
