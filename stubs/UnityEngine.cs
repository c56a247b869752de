// Stand-in for the Unity engine (UnityEngine), the host these scripts run in; it is not Unity.
// It holds only the members that src/ and example/ call, each doing its work on one plain
// in-memory scene. Members marked [host] are the engine's own part, called by example/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies original with its children and every component field by field; references to
        /// anything inside original point at their counterparts in the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.CopyTree(map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Scene.destroyed.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            return Scene.Running.SelectMany(o => o.components).OfType<T>().ToArray();
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object counterpart))
            {
                return counterpart;
            }
            if (value is UnityEventBase unityEvent)
            {
                return unityEvent.Copy();
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;
        private bool alive = true;

        /// <summary>
        /// Joins the scene as a root, with a RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Scene.objects.Add(this);
            Attach(new RectTransform());
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// True while it and all its parents are active and it is in the scene.
        /// </summary>
        public bool activeInHierarchy => alive && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            return Scene.Running.FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Scene.Running.FirstOrDefault(o => o.tag == tag);
        }

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// [host] How animation events arrive: calls methodName on each of its components.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName);
            }
        }

        /// <summary>
        /// [host] Adds the component and wakes it at once when this object runs.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Refresh();
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Gives each component in this subtree OnEnable or OnDisable as its running state changed.
        /// </summary>
        internal void Refresh()
        {
            bool running = activeInHierarchy;
            foreach (Component component in components.ToArray())
            {
                component.Run(running);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(map).transform.Attach(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Takes this subtree out of the scene, each component getting OnDisable then OnDestroy.
        /// </summary>
        internal void LeaveScene()
        {
            Transform[] subtree = transform.Subtree().ToArray();
            foreach (Transform part in subtree)
            {
                part.gameObject.alive = false;
                Scene.objects.Remove(part.gameObject);
            }
            foreach (Component component in subtree.SelectMany(t => t.gameObject.components))
            {
                component.Leave();
            }
            transform.Attach(null);
        }
    }

    public class Component : Object
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private bool awake;
        internal bool running;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Itself, then its descendants depth first, active or not.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Subtree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        internal void Run(bool on)
        {
            if (on == running)
            {
                return;
            }
            running = on;
            if (on && !awake)
            {
                awake = true;
                Call("Awake");
            }
            Call(on ? "OnEnable" : "OnDisable");
        }

        internal void Leave()
        {
            Run(false);
            if (awake)
            {
                Call("OnDestroy");
            }
        }

        /// <summary>
        /// Calls a lifecycle or message method by name, whatever its access, inherited ones
        /// included. As in Unity, an exception in it is logged and the game goes on.
        /// </summary>
        internal void Call(string methodName)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                for (Type type = GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(GetType(), methodName)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException exception)
            {
                Console.Error.WriteLine(exception.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs routine at once up to its first yield, then one step a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (coroutines.Contains(routine) && !routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => (parent == null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent == null ? Vector3.zero : parent.position);
        }

        /// <summary>
        /// [host] Makes this the last child of newParent (null: a root), keeping localPosition.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Attach(newParent);
            gameObject.Refresh();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(parent.children.Count);
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal IEnumerable<Transform> Subtree()
        {
            return children.SelectMany(c => c.Subtree()).Prepend(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    /// <summary>
    /// [host] The one scene that every live GameObject is in, and the engine's frame loop.
    /// </summary>
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        public static GameObject[] Roots => objects.Where(o => o.transform.parent == null).ToArray();
        internal static GameObject[] Running => objects.Where(o => o.activeInHierarchy).ToArray();

        /// <summary>
        /// One frame: Start for those not yet started, then input (what the event system hands
        /// on), Update, one step of each coroutine, the Animators, and last that frame's Destroys.
        /// </summary>
        public static void Step(float frameLength, Action input = null)
        {
            Time.frameLength = frameLength;
            Component[] snapshot = Running.SelectMany(o => o.components).ToArray();
            foreach (Component component in snapshot.Where(c => !c.started && c.running))
            {
                component.started = true;
                component.Call("Start");
            }
            input?.Invoke();
            foreach (Component component in snapshot.Where(c => c.started && c.running))
            {
                component.Call("Update");
            }
            foreach (MonoBehaviour behaviour in snapshot.OfType<MonoBehaviour>().Where(c => c.running))
            {
                behaviour.StepCoroutines();
            }
            foreach (Animator animator in snapshot.OfType<Animator>().Where(c => c.running))
            {
                animator.Tick();
            }
            Input.EndFrame();
            RemoveDestroyed();
        }

        /// <summary>
        /// What loading a new scene does: every object leaves, but those given to DontDestroyOnLoad.
        /// </summary>
        public static void Clear()
        {
            destroyed.AddRange(Roots.Where(o => !o.kept));
            RemoveDestroyed();
        }

        private static void RemoveDestroyed()
        {
            while (destroyed.Count > 0)
            {
                GameObject obj = destroyed[0];
                destroyed.RemoveAt(0);
                if (objects.Contains(obj))
                {
                    obj.LeaveScene();
                }
            }
        }
    }
}
